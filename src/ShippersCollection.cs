namespace DIALOG
{
	using System;

	/// <summary>
	/// This is the base class for <c>ShippersCollection</c>
	/// </summary>
	public class ShippersCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{

		/// <summary>
		/// Constructor for the <c>ShippersCollection</c> object.
		/// </summary>
		public ShippersCollection()
		{
			this.Init();
		}

		/// <summary>
		/// At some point you may need to create a collection
		/// based on and existing collection. All the items 
		/// in the collection passed in will be added the the 
		/// new collection. The items in the new collection
		/// will be all new so modifications will not effect 
		/// the original items.
		/// </summary>
		/// <param name="collection"></param>
		public ShippersCollection(DIALOG.ShippersCollection collection)
		{
            // Init builds a fresh DataSet first, so loaded rows go into this collection's own
            // tables and never into those of the source collection.
            Init();
            if (collection != null)
            {
                // Only the source's settings drive the query. A null source leaves this collection
                // empty.
                DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(collection);
                string query;
                // A null Filter uses BuildAdHocSelect. Any other value, including an empty string,
                // is appended after the select-all text with a single space.
                if (collection.Filter == null)
                    query = helper.BuildAdHocSelect();
                else
                    query = helper.BuildAdHocSelectAll() + " " + collection.Filter;

                // An empty query loads nothing.
                if (query.Length > 0)
                {
                    DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, this.m_BaseTable);
                    for (int i = 0; i < this.BaseTable.Rows.Count; i++)
                        Add(new ShippersItem(this.m_BaseTable.Rows[i], this));
                }
			}
		}

		/// <summary>
		/// Gets or sets the filter for the select
		/// </summary>
		public string Filter
		{
			get
			{
				return this.m_Filter;
			}
			set
			{
				this.m_Filter = value;
			}
		}

		/// <summary>
		/// Gets the <c>ShippersItem</c> at the specified index.
		/// </summary>
		public ShippersItem this[int index]
		{
			get
			{
				return (ShippersItem)this.List[index];
			}
		}

		/// <summary>
		/// Adds a <c>ShippersItem</c> to the collection,
		/// </summary>
		/// <param name="item"> The item to add. </param>
		/// <returns></returns>
		public int Add(DIALOG.ShippersItem item) 
		{
            int index = -1;

            // An item already in the list is not processed again. Its keys, merge and ItemAdded
            // notification are skipped, and its existing index is returned.
            if (!this.List.Contains(item))
            {
                // set up foreign keys that came only from relationships
                for (int i = 0; i < this.BaseTable.ParentRelations.Count; i++)
                {
                    // The Shippers table built by Init has no parent relations. This loop only
                    // matters once BaseTable has been replaced with a table from a shared DataSet.
                    System.Data.DataRelation relation = this.BaseTable.ParentRelations[i];
                    System.Data.DataTable parentTable = relation.ParentTable;
                    // Keys are copied only from a parent table holding exactly one row. With zero
                    // or several parent rows the matching parent is ambiguous, so that relation is
                    // skipped.
                    if (parentTable.Rows.Count != 1)
                        continue;
                    for (int j = 0; j < parentTable.Rows.Count; j++)
                    {
                        System.Data.DataRow parentRow = parentTable.Rows[j];
                        for (int k = 0; k < relation.ParentColumns.Length; k++)
                        {
                            System.Data.DataColumn parentColumn = relation.ParentColumns[k];
                            System.Data.DataColumn childColumn = relation.ChildColumns[k];
                            // Child columns are written by name, so the item's row must have a
                            // column named like the relation's child column.
                            item.DataRow[childColumn.ColumnName] = parentRow[parentColumn];
                        }
                    }
                }

                // Keys are filled before the merge and before ItemAdded fires, so both see the
                // item with its parent keys in place.
                DIALOG.Framework.MergeHelper.Merge(item, this.m_DataSet);
                index = this.List.Add(item);
                this.m_ItemAdded(item);
            }
            else
                index = this.List.IndexOf(item);

            return index;
		}
	
		/// <summary>
		/// Checks to see if the <c>ShippersCollection</c> contains
		/// the specified <c>ShippersItem</c>
		/// </summary>
		public bool Contains(DIALOG.ShippersItem item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// Gets the index of the specified <c>ShippersItem</c>
		/// in the collection.
		/// </summary>
		/// <param name="item">The <c>ShippersItem</c> to get the index for.</param>
		/// <returns>The index of the <c>ShippersItem</c> in the collection.</returns>
		public int IndexOf(DIALOG.ShippersItem item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>
		/// Removes the <c> ShippersItem</c> from the collection.
		/// </summary>
		/// <param name="item">The <c> ShippersItem</c> to remove.</param>
		public void Remove(DIALOG.ShippersItem item)
		{
            this.List.Remove(item);
		}

		/// <summary>
		/// Creates a new <c>ShippersItem</c> and adds it to the collection.
		/// </summary>
		/// <returns></returns>
		public ShippersItem NewShippersItem()
		{
			ShippersItem item = new ShippersItem();
			// The item goes through Add, so it receives single-parent keys, the merge into this
			// DataSet and the ItemAdded notification.
			this.Add(item);
			return item;
		}

		/// <summary>
		/// Save the collection of <c>ShippersItem</c>.
		/// </summary>
        /// <param name="cascade">
        ///     Set to <see langword="true"/> to also save with children; otherwise,
        ///     set to <see langword="false"/>.
        /// </param>
        public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}


		/// <summary>
		/// Delete the collection of <c>ShippersItem</c>.
		/// </summary>
        /// <param name="cascade">
        ///     Set to <see langword="true"/> to cascade the deletion to the children
        ///     or <see langword="false"/> to have the data access layer fix the child 
        ///     references.
        /// </param>
        public void Delete(bool cascade)
        {
			// Rows are marked deleted rather than removed so the following Save can see them, and
			// the items stay in the list. An item whose DataRow is null makes this loop throw.
			for (int i = 0; i < this.Count; i++)
			{
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}

			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Selects by the filter currently set in the collection.
		/// </summary>
		public void Select()
		{
            string query;
            DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);
            if (this.Filter == null)
                query = helper.BuildAdHocSelect();
            else
                query = helper.BuildAdHocSelectAll() + " " + this.Filter;
			// Clear runs after the query is built. Through OnClear it removes the current items'
			// rows from BaseTable, so the fill starts without them.
			this.Clear();

            // An empty query leaves the collection empty, since it was already cleared.
            if (query.Length > 0)
            {
                DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, this.m_BaseTable);
                for (int i = 0; i < this.BaseTable.Rows.Count; i++)
                    Add(new ShippersItem(this.m_BaseTable.Rows[i], this));
            }
        }

		/// <summary>
        ///     Selects all <c>ShippersItem</c> without setting any filter.
		/// </summary>
		public void SelectAll()
		{
			// SelectAll ignores Filter and does not clear. Only rows appended by the fill are
			// wrapped. Example: with 3 rows before and 5 appended, indexes 3 to 7 become new items
			// and the first 3 keep their existing items.
			int rowsBefore = this.m_BaseTable.Rows.Count;
			DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(new DIALOG.Framework.SQLServer.QueryHelper(this).BuildAdHocSelectAll(), this.m_BaseTable);
			for (int i = rowsBefore; i < this.m_BaseTable.Rows.Count; i++) 
				Add(new ShippersItem(this.m_BaseTable.Rows[i], this));
		}

		/// <summary>
		/// The <c>DataSet</c> for the collection.
		/// </summary>
        internal System.Data.DataSet DataSet
		{
			get
			{
				return this.m_DataSet;
			}
			set
			{
				// The setter does not touch BaseTable. Replace both together, pointing BaseTable
				// at the table of the same name in the new set.
				this.m_DataSet = value;
			}
		}

        /// <summary>
        ///     The <c>DataTable</c> for the collection.
        /// </summary>
        internal System.Data.DataTable BaseTable
        {
            get
            {
                return this.m_BaseTable;
            }
            set
            {
                this.m_BaseTable = value;
            }
        }

		internal System.Collections.IList Items
		{
			get
			{
				// Adding through this list bypasses Add: no parent keys are copied, nothing is
				// merged and ItemAdded is not raised.
				return this.List;
			}
		}

		internal DIALOG.Framework.IDataItem ParentItem
		{
			get
			{
				return m_ParentItem;
			}
			set
			{
				m_ParentItem = value;
			}
		}

		internal event DIALOG.Framework.ItemAddedDelegate ItemAdded
		{
			add
			{
				this.m_ItemAdded += value;
			}
			remove
			{
				this.m_ItemAdded -= value;
			}
		}

        /// <summary>
        ///     Overridden method from the <c>CollectionBase</c> to remove
        ///     an item from the collection.
        /// </summary>
        /// <param name="index">The index of the <c>ShippersItem</c> to remove.</param>
        /// <param name="value">The <c>ShippersItem</c> to remove.</param>
        protected override void OnRemove(int index, object value)
		{
            // Rows.Remove drops the row from the table instead of marking it deleted, so removing
            // an item records no deletion for Save. Delete(bool) is the path that marks rows.
            // Items without a row are skipped.
            DIALOG.Framework.IDataItem deleteItem = (DIALOG.Framework.IDataItem)value;
            if (deleteItem.DataRow != null)
                this.m_BaseTable.Rows.Remove(deleteItem.DataRow);
        }

		/// <summary>
		/// Overriden method from the <c>CollectionBase</c> to clear
		/// all items from the collection.
		/// </summary>
		protected override void OnClear()
		{
            // CollectionBase calls OnClear before emptying the list, so this[i] still reaches
            // every item here.
            for (int i = 0; i < this.Count; i++)
                if (this[i].DataRow != null)
                    this.BaseTable.Rows.Remove(this[i].DataRow);
        }

		/// <summary>
		/// Initializes the dataset based collection for 
		/// this collection and all children collections.
		/// </summary>
		private void Init()
		{
			// Create the current datasets tables
			this.m_DataSet = new System.Data.DataSet();
			this.m_DataSet.Tables.Add("Shippers");
			this.m_BaseTable = this.m_DataSet.Tables["Shippers"];

			System.Collections.ArrayList primaryKeyColumns = new System.Collections.ArrayList();
			System.Data.DataColumn dataColumn;
			
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipperID";
			dataColumn.DataType = typeof(int);
			dataColumn.AutoIncrement = true;
			// New rows take keys counting down from the seed (-1, -2, -3 and so on), so unsaved
			// rows stay distinct from one another and from positive keys loaded from the database.
			dataColumn.AutoIncrementSeed = -1;
			dataColumn.AutoIncrementStep = -1;
			dataColumn.Unique = true;
			dataColumn.AllowDBNull = false;
			primaryKeyColumns.Add(dataColumn);
			this.m_DataSet.Tables["Shippers"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "CompanyName";
			dataColumn.DataType = typeof(string);
			dataColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Shippers"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "Phone";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Shippers"].Columns.Add(dataColumn);
			
			System.Data.DataColumn[] primaryKeys = new System.Data.DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);

			this.m_DataSet.Tables["Shippers"].PrimaryKey = primaryKeys;

			// The Orders table exists so the relation from ShipperID to ShipVia can be built. Both
			// columns are int, as a DataRelation requires matching types.
			this.m_DataSet.Tables.Add("Orders");
			primaryKeyColumns = new System.Collections.ArrayList();
			
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "OrderID";
			dataColumn.DataType = typeof(int);
			dataColumn.AutoIncrement = true;
			dataColumn.AutoIncrementSeed = -1;
			dataColumn.AutoIncrementStep = -1;
			dataColumn.Unique = true;
			dataColumn.AllowDBNull = false;
			primaryKeyColumns.Add(dataColumn);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "CustomerID";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "EmployeeID";
			dataColumn.DataType = typeof(int);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "OrderDate";
			dataColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "RequiredDate";
			dataColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShippedDate";
			dataColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipVia";
			dataColumn.DataType = typeof(int);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "Freight";
			dataColumn.DataType = typeof(decimal);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipName";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipAddress";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipCity";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipRegion";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipPostalCode";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			dataColumn = new System.Data.DataColumn();
			dataColumn.ColumnName = "ShipCountry";
			dataColumn.DataType = typeof(string);
			this.m_DataSet.Tables["Orders"].Columns.Add(dataColumn);
			
			primaryKeys = new System.Data.DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(primaryKeys);

			this.m_DataSet.Tables["Orders"].PrimaryKey = primaryKeys;

			// Create the datases relationships
			this.m_DataSet.Relations.Add(
				new System.Data.DataRelation(
					"ShippersShipperIDOrdersShipVia", 
					this.m_DataSet.Tables["Shippers"].Columns["ShipperID"],
					this.m_DataSet.Tables["Orders"].Columns["ShipVia"]));

			// Constraints are switched off after the relation exists. Loading Shippers rows
			// without their Orders, or Orders whose ShipVia matches no loaded shipper, then does
			// not throw, while the keys and relation stay available for navigation.
			this.m_DataSet.EnforceConstraints = false;

			// The empty handler keeps m_ItemAdded non-null, so Add can raise it without a null
			// check. Removing every handler through ItemAdded would make Add throw.
			this.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(this.ItemAddedHandler);
		}

		private void ItemAddedHandler(DIALOG.Framework.IDataItem item)
		{
		}

        System.Data.DataSet DIALOG.Framework.IDataCollection.DataSet
        {
            get
            {
                return this.DataSet;
            }
            set
            {
                this.DataSet = value;
            }
        }

        System.Data.DataTable DIALOG.Framework.IDataCollection.BaseTable
        {
            get
            {
                return this.m_BaseTable;
            }
            set
            {
                this.m_BaseTable = value;
            }
        }

        System.Collections.IList DIALOG.Framework.IDataCollection.Items
        {
            get
            {
                return this.List;
            }
        }

        DIALOG.Framework.IDataItem DIALOG.Framework.IDataCollection.ParentItem
        {
            get
            {
                return m_ParentItem;
            }
            set
            {
                m_ParentItem = value;
            }
        }

		private DIALOG.Framework.ItemAddedDelegate m_ItemAdded;
		private System.Data.DataSet m_DataSet;
        private System.Data.DataTable m_BaseTable;
		private DIALOG.Framework.IDataItem m_ParentItem;
        private string m_Filter;
	}
}
