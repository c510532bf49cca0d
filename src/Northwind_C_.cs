using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace DIALOG
{
	#region SuppliersCollection
	public class SuppliersCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{
		private  DIALOG.Framework.ItemAddedDelegate m_ItemAddedDelegate;
		private  DataSet m_DataSet;
		private  DataTable m_BaseTable;
		private  DIALOG.Framework.IDataItem m_ParentItem; //IDataItem
		private  string m_Filter;

		#region Construction

		/// <summary>
		/// Initializes a new instance, with an empty DataSet and default values.
		/// </summary>
		public SuppliersCollection() {Init();}

		/// <summary>
		/// <para>Initializes a new instance from the specified collection.</para>
		/// <para>If the specified collection is not null then the new collection will contain <see cref="SuppliersItem"/> items matching the filter specified in collection.Filter.</para>
		/// </summary>
		/// <param name="collection">Collection to filter this instance on.</param>
		public SuppliersCollection(SuppliersCollection collection) 
		{
			Init();

			if(collection != null)
			{
				string query;
				DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(collection);

				// A null Filter means the helper's default select is used; otherwise the Filter
				// text is appended after the select-all statement, so it must begin with its own
				// clause keyword, for example "where ...".
				if(collection.Filter == null)
					query = helper.BuildAdHocSelect();
				else
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				// An empty query means the helper could not build one, and the collection then
				// stays empty.
				if(query.Length > 0)
				{
					DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

					for(int i=0; i<BaseTable.Rows.Count; i++)
						this.Add(new SuppliersItem(m_BaseTable.Rows[i], this));
				}
			}
		}

		#endregion
		/// <summary>
		/// Contains the WHERE clause specified for this instance.
		/// </summary>
		public string Filter
		{
			get {return m_Filter;}
			set {m_Filter = value;}
		}

		#region Indexers

		/// <summary>Gets the <see cref="SuppliersItem"/> at the specified index.</summary>
		public SuppliersItem this[int index] 
		{
			get 
			{
				return (SuppliersItem)List[index];  
			}
		}

		#endregion

		#region Public Methods

		/// <summary>Add a new <see cref="SuppliersItem"/>.</summary>
		/// <param name="item"><see cref="SuppliersItem"/> to add to the collection.</param>
		public int Add(SuppliersItem item)
		{
			int index = -1;
			// A duplicate is not added again; its existing index is returned instead, so calling
			// Add twice with the same item gives back the same index both times.
			if(!this.List.Contains(item))
			{
				// Every parent relation of the base table is walked, and the key columns are
				// copied from a parent table that holds a single row; with several rows the
				// parent is not known here, and Save takes the key from the item's active parent.
				foreach(DataRelation r in BaseTable.ParentRelations)
					if(r.ParentTable.Rows.Count == 1)
					foreach(DataRow row in r.ParentTable.Rows)
						for(int i=0; i<r.ParentColumns.Length; i++)
						{
							DataColumn parentColumn = r.ParentColumns[i];
							DataColumn childColumn = r.ChildColumns[i];
							item.DataRow[childColumn.ColumnName]  = row[parentColumn];
						}

				// The item's row is merged into this collection's DataSet before it is listed, so
				// that the collection and its DataSet hold the same rows.
				DIALOG.Framework.MergeHelper.Merge(item, m_DataSet);
				index = this.List.Add(item);
				// Never null here, because Init always subscribes ItemAddedHandler; external
				// subscribers are added through the ItemAdded event.
				m_ItemAddedDelegate(item);
			}
			else
				index = List.IndexOf(item);

			return index;
		}

		/// <summary>
		/// Checks to see if the collection contains the <see cref="SuppliersItem"/> specified.
		/// </summary>
		/// <param name="item">The <see cref="SuppliersItem"/> to check for.</param>
		/// <returns>True if it the item was found, false otherwise.</returns>
		public bool Contains(SuppliersItem item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// Returns the index of the specified <see cref="SuppliersItem"/>. 
		/// </summary>
		/// <param name="item">The <see cref="SuppliersItem"/> to return the index of.</param>
		/// <returns>The index if it was found, -1 otherwise.</returns>
		public int IndexOf(SuppliersItem item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>Remove the specified <see cref="SuppliersItem"/> from this instance.</summary>
		/// <param name="item"><see cref="SuppliersItem"/> to remove.</param>
		public void Remove(SuppliersItem item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// Creates a new <see cref="SuppliersItem"/>.
		/// </summary>
		public SuppliersItem NewSuppliersItem()
		{
			SuppliersItem item = new SuppliersItem();
			Add(item);
			return item;
		}

		/// <summary>
		/// <para>Saves changes to this instance, optionally cascading changes to child and parent items.</para>
		/// <para>When cascading, this instance would be checked to see what other collections it is a member of as the child.  If it were a member, then all parent collections would be saved as well.  This process then continues for each one of those items.</para>
		/// </summary>
		/// <param name="cascade">Indicate whether ot cascade.</param>
		public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Issues a delete command against each item in the collection and then calls <see cref="Save"/></para> 
		/// </summary>
		public void Delete(bool cascade)
		{
			// Rows are only marked as deleted here, so they remain in the table and in the list
			// until Save sends the deletes to the database.
			for(int i=0; i<this.Count; i++)
			{
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}

			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Selects records in accordance to the filter specified in the this.Filter property.</para>
		/// <para>Any pending items in the collection will be lost.</para>
		/// </summary>
		public void Select()
		{
			string query;
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);

			if(Filter == null)
				query = helper.BuildAdHocSelect();
			else
				query = helper.BuildAdHocSelectAll() + " " + Filter;

			// Clearing removes the current rows from BaseTable through OnClear, so any pending
			// items are discarded before new rows are loaded.
			this.Clear();

			if(query.Length > 0)
			{
				DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

				// BaseTable.Rows.Count is read again on every pass, so each row that SelectInto
				// loaded into the table gets wrapped in an item.
				for(int i=0; i<BaseTable.Rows.Count; i++)
					this.Add(new SuppliersItem(m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>Selects all records in the table.</summary>
		/// <remarks>Does not reinitialize the collection.</remarks>
		public void SelectAll()
		{
			// Unlike Select, this does not clear the collection first, so rows already present
			// stay in place and only the rows that the select appends get new items.
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);
			int rowsBefore = m_BaseTable.Rows.Count;
			DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(helper.BuildAdHocSelectAll(), m_BaseTable);
			for(int i=rowsBefore; i<m_BaseTable.Rows.Count; i++)
				this.Add(new SuppliersItem(m_BaseTable.Rows[i], this));
		}

		#endregion
		#region Public and Private Properties

		/// <summary>The DataSet contained by this instance</summary>
		internal DataSet DataSet
		{
			get {return m_DataSet;}
			set {m_DataSet = value;}
		}
		
		/// <summary>The DataTable associated with this instance.</summary>
		internal DataTable BaseTable
		{
			get {return m_BaseTable;}
			set {m_BaseTable = value;}
		}
      
		/// <summary>internal version of List - in CollectionBase</summary>
		internal IList Items
		{
			get { return this.List; }
		}

		/// <summary>The IDataItem associated with this instance.</summary>
		internal DIALOG.Framework.IDataItem ParentItem
		{
			get {return m_ParentItem;} //IDataItem
			set {m_ParentItem = value;} //IDataItem
		}

		#endregion

		#region Events

		internal event DIALOG.Framework.ItemAddedDelegate ItemAdded 
		{ 
			add { m_ItemAddedDelegate += value; } 
			remove { m_ItemAddedDelegate -= value; } 
		}

		#endregion

		#region Overrides

		/// <summary>Called by the subsystem when Remove is called.</summary>
		protected override void OnRemove (int index, object value) 
		{
			DIALOG.Framework.IDataItem item = (DIALOG.Framework.IDataItem)value;
			// Removing the item also removes its row from BaseTable, so the list and the table
			// stay in step.
			if(item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>Called by the subsystem when Clear is called.</summary>
		protected override void OnClear()
		{
			// This runs before CollectionBase empties the list, so the items are still reachable
			// by index while their rows are removed.
			for(int i=0; i<this.Count; i++)
				if(this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		} 

		#endregion

		#region Private Methods

		private void Init()
		{
			m_DataSet = new DataSet();

			#region DataSet & Table Setup

			m_DataSet.Tables.Add("Suppliers");
			m_BaseTable = m_DataSet.Tables["Suppliers"];

			//ArrayList used to build up primary key columns.
			ArrayList primaryKeyColumns = new ArrayList();

			DataColumn newColumn;

			newColumn = new DataColumn();
			newColumn.ColumnName = "SupplierID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.AutoIncrement = true;
			// A seed of -1 with a step of -1 gives new rows the keys -1, -2, -3 and so on, which
			// cannot clash with the positive keys the database assigns.
			newColumn.AutoIncrementSeed = -1;
			newColumn.AutoIncrementStep = -1;
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "CompanyName";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "ContactName";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "ContactTitle";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Address";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "City";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Region";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "PostalCode";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Country";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Phone";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Fax";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "HomePage";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Suppliers"].Columns.Add(newColumn);

			//Set the primary key columns.
			DataColumn[] dataColumns = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(dataColumns); 
			m_DataSet.Tables["Suppliers"].PrimaryKey = dataColumns;

			m_DataSet.Tables.Add("Products");

			//ArrayList used to build up primary key columns.
			primaryKeyColumns = new ArrayList();

			newColumn = new DataColumn();
			newColumn.ColumnName = "ProductID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.AutoIncrement = true;
			newColumn.AutoIncrementSeed = -1;
			newColumn.AutoIncrementStep = -1;
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "ProductName";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "SupplierID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "CategoryID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "QuantityPerUnit";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "UnitPrice";
			newColumn.DataType = Type.GetType("System.Decimal");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "UnitsInStock";
			newColumn.DataType = Type.GetType("System.Int16");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "UnitsOnOrder";
			newColumn.DataType = Type.GetType("System.Int16");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "ReorderLevel";
			newColumn.DataType = Type.GetType("System.Int16");
			newColumn.AllowDBNull = true;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "Discontinued";
			newColumn.DataType = Type.GetType("System.Boolean");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Products"].Columns.Add(newColumn);

			//Set the primary key columns.
			dataColumns = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(dataColumns); 
			m_DataSet.Tables["Products"].PrimaryKey = dataColumns;

			#endregion
			#region DataSet Relations

			// This relation links each supplier to its products through SupplierID, and it is the
			// relation that Add and GetDataSet follow.
			m_DataSet.Relations.Add(new DataRelation("SuppliersSupplierIDProductsSupplierID", m_DataSet.Tables["Suppliers"].Columns["SupplierID"], m_DataSet.Tables["Products"].Columns["SupplierID"]));

			#endregion

			// Constraints are switched off, so child rows may be loaded even when their parent
			// rows have not been loaded.
			m_DataSet.EnforceConstraints = false;

			//Hook up event handler
			m_ItemAddedDelegate += new DIALOG.Framework.ItemAddedDelegate(ItemAddedHandler);
		}

		/// <summary>
		/// This handler is deliberately empty; it exists so that m_ItemAddedDelegate is never null
		/// when Add invokes it.
		/// </summary>
		private void ItemAddedHandler(DIALOG.Framework.IDataItem item)
		{
			
		}

		#endregion

		#region IDataCollection Members
			
		DataSet DIALOG.Framework.IDataCollection.DataSet
		{
			get {return DataSet;} 
			set {DataSet = value;}
		}

		DataTable DIALOG.Framework.IDataCollection.BaseTable
		{
			get {return BaseTable;} 
			set {BaseTable = value;}
		}

		IList DIALOG.Framework.IDataCollection.Items
		{
			get {return Items;} 
		}

		DIALOG.Framework.IDataItem DIALOG.Framework.IDataCollection.ParentItem
		{
			get {return ParentItem;} 
			set {ParentItem = value;}
		}

		#endregion
	}
	#endregion

	#region TerritoriesCollection
	public class TerritoriesCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{
		private  DIALOG.Framework.ItemAddedDelegate m_ItemAddedDelegate;
		private  DataSet m_DataSet;
		private  DataTable m_BaseTable;
		private  DIALOG.Framework.IDataItem m_ParentItem; //IDataItem
		private  string m_Filter;

		#region Construction

		/// <summary>
		/// Initializes a new instance, with an empty DataSet and default values.
		/// </summary>
		public TerritoriesCollection() {Init();}

		/// <summary>
		/// <para>Initializes a new instance from the specified collection.</para>
		/// <para>If the specified collection is not null then the new collection will contain <see cref="TerritoriesItem"/> items matching the filter specified in collection.Filter.</para>
		/// </summary>
		/// <param name="collection">Collection to filter this instance on.</param>
		public TerritoriesCollection(TerritoriesCollection collection) 
		{
			Init();

			if(collection != null)
			{
				string query;
				DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(collection);

				if(collection.Filter == null)
					query = helper.BuildAdHocSelect();
				else
					query = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				if(query.Length > 0)
				{
					DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

					for(int i=0; i<BaseTable.Rows.Count; i++)
						this.Add(new TerritoriesItem(m_BaseTable.Rows[i], this));
				}
			}
		}

		#endregion
		/// <summary>
		/// Contains the WHERE clause specified for this instance.
		/// </summary>
		public string Filter
		{
			get {return m_Filter;}
			set {m_Filter = value;}
		}

		#region Indexers

		/// <summary>Gets the <see cref="TerritoriesItem"/> at the specified index.</summary>
		public TerritoriesItem this[int index] 
		{
			get 
			{
				return (TerritoriesItem)List[index];  
			}
		}

		#endregion

		#region Public Methods

		/// <summary>Add a new <see cref="TerritoriesItem"/>.</summary>
		/// <param name="item"><see cref="TerritoriesItem"/> to add to the collection.</param>
		public int Add(TerritoriesItem item)
		{
			int index = -1;
			if(!this.List.Contains(item))
			{
				foreach(DataRelation r in BaseTable.ParentRelations)
					if(r.ParentTable.Rows.Count == 1)
					foreach(DataRow row in r.ParentTable.Rows)
						for(int i=0; i<r.ParentColumns.Length; i++)
						{
							DataColumn parentColumn = r.ParentColumns[i];
							DataColumn childColumn = r.ChildColumns[i];
							item.DataRow[childColumn.ColumnName]  = row[parentColumn];
						}

				DIALOG.Framework.MergeHelper.Merge(item, m_DataSet);
				index = this.List.Add(item);
				m_ItemAddedDelegate(item);
			}
			else
				index = List.IndexOf(item);

			return index;
		}

		/// <summary>
		/// Checks to see if the collection contains the <see cref="TerritoriesItem"/> specified.
		/// </summary>
		/// <param name="item">The <see cref="TerritoriesItem"/> to check for.</param>
		/// <returns>True if it the item was found, false otherwise.</returns>
		public bool Contains(TerritoriesItem item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// Returns the index of the specified <see cref="TerritoriesItem"/>. 
		/// </summary>
		/// <param name="item">The <see cref="TerritoriesItem"/> to return the index of.</param>
		/// <returns>The index if it was found, -1 otherwise.</returns>
		public int IndexOf(TerritoriesItem item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>Remove the specified <see cref="TerritoriesItem"/> from this instance.</summary>
		/// <param name="item"><see cref="TerritoriesItem"/> to remove.</param>
		public void Remove(TerritoriesItem item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// Creates a new <see cref="TerritoriesItem"/>.
		/// </summary>
		public TerritoriesItem NewTerritoriesItem()
		{
			TerritoriesItem item = new TerritoriesItem();
			Add(item);
			return item;
		}

		/// <summary>
		/// <para>Saves changes to this instance, optionally cascading changes to child and parent items.</para>
		/// <para>When cascading, this instance would be checked to see what other collections it is a member of as the child.  If it were a member, then all parent collections would be saved as well.  This process then continues for each one of those items.</para>
		/// </summary>
		/// <param name="cascade">Indicate whether ot cascade.</param>
		public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Issues a delete command against each item in the collection and then calls <see cref="Save"/></para> 
		/// </summary>
		public void Delete(bool cascade)
		{
			for(int i=0; i<this.Count; i++)
			{
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}

			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Selects records in accordance to the filter specified in the this.Filter property.</para>
		/// <para>Any pending items in the collection will be lost.</para>
		/// </summary>
		public void Select()
		{
			string query;
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);

			if(Filter == null)
				query = helper.BuildAdHocSelect();
			else
				query = helper.BuildAdHocSelectAll() + " " + Filter;

			this.Clear();

			if(query.Length > 0)
			{
				DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

				for(int i=0; i<BaseTable.Rows.Count; i++)
					this.Add(new TerritoriesItem(m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>Selects all records in the table.</summary>
		/// <remarks>Does not reinitialize the collection.</remarks>
		public void SelectAll()
		{
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);
			int rowsBefore = m_BaseTable.Rows.Count;
			DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(helper.BuildAdHocSelectAll(), m_BaseTable);
			for(int i=rowsBefore; i<m_BaseTable.Rows.Count; i++)
				this.Add(new TerritoriesItem(m_BaseTable.Rows[i], this));
		}

		#endregion
		#region Public and Private Properties

		/// <summary>The DataSet contained by this instance</summary>
		internal DataSet DataSet
		{
			get {return m_DataSet;}
			set {m_DataSet = value;}
		}
		
		/// <summary>The DataTable associated with this instance.</summary>
		internal DataTable BaseTable
		{
			get {return m_BaseTable;}
			set {m_BaseTable = value;}
		}
      
		/// <summary>internal version of List - in CollectionBase</summary>
		internal IList Items
		{
			get { return this.List; }
		}

		/// <summary>The IDataItem associated with this instance.</summary>
		internal DIALOG.Framework.IDataItem ParentItem
		{
			get {return m_ParentItem;} //IDataItem
			set {m_ParentItem = value;} //IDataItem
		}

		#endregion

		#region Events

		internal event DIALOG.Framework.ItemAddedDelegate ItemAdded 
		{ 
			add { m_ItemAddedDelegate += value; } 
			remove { m_ItemAddedDelegate -= value; } 
		}

		#endregion

		#region Overrides

		/// <summary>Called by the subsystem when Remove is called.</summary>
		protected override void OnRemove (int index, object value) 
		{
			DIALOG.Framework.IDataItem item = (DIALOG.Framework.IDataItem)value;
			if(item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>Called by the subsystem when Clear is called.</summary>
		protected override void OnClear()
		{
			for(int i=0; i<this.Count; i++)
				if(this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		} 

		#endregion

		#region Private Methods

		private void Init()
		{
			m_DataSet = new DataSet();

			#region DataSet & Table Setup

			m_DataSet.Tables.Add("Territories");
			m_BaseTable = m_DataSet.Tables["Territories"];

			//ArrayList used to build up primary key columns.
			ArrayList primaryKeyColumns = new ArrayList();

			DataColumn newColumn;

			newColumn = new DataColumn();
			newColumn.ColumnName = "TerritoryID";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["Territories"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "TerritoryDescription";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Territories"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "RegionID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Territories"].Columns.Add(newColumn);

			//Set the primary key columns.
			DataColumn[] dataColumns = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(dataColumns); 
			m_DataSet.Tables["Territories"].PrimaryKey = dataColumns;

			m_DataSet.Tables.Add("EmployeeTerritories");

			//ArrayList used to build up primary key columns.
			primaryKeyColumns = new ArrayList();

			newColumn = new DataColumn();
			newColumn.ColumnName = "EmployeeID";
			newColumn.DataType = Type.GetType("System.Int32");
			// Each key column is also marked Unique on its own, so within the local table a given
			// EmployeeID or TerritoryID may appear only once.
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["EmployeeTerritories"].Columns.Add(newColumn);

			newColumn = new DataColumn();
			newColumn.ColumnName = "TerritoryID";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["EmployeeTerritories"].Columns.Add(newColumn);

			//Set the primary key columns.
			dataColumns = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(dataColumns); 
			m_DataSet.Tables["EmployeeTerritories"].PrimaryKey = dataColumns;

			m_DataSet.Tables.Add("Region");

			//ArrayList used to build up primary key columns.
			primaryKeyColumns = new ArrayList();

			newColumn = new DataColumn();
			newColumn.ColumnName = "RegionID";
			newColumn.DataType = Type.GetType("System.Int32");
			newColumn.Unique = true;
			newColumn.AllowDBNull = false;
			primaryKeyColumns.Add(newColumn);
			m_DataSet.Tables["Region"].Columns.Add(newColumn);

			newColumn = new System.Data.DataColumn();
			newColumn.ColumnName = "RegionDescription";
			newColumn.DataType = Type.GetType("System.String");
			newColumn.AllowDBNull = false;
			m_DataSet.Tables["Region"].Columns.Add(newColumn);

			//Set the primary key columns.
			dataColumns = new DataColumn[primaryKeyColumns.Count];
			primaryKeyColumns.CopyTo(dataColumns); 
			m_DataSet.Tables["Region"].PrimaryKey = dataColumns;

			#endregion
			#region DataSet Relations

			m_DataSet.Relations.Add(new DataRelation("TerritoriesTerritoryIDEmployeeTerritoriesTerritoryID", m_DataSet.Tables["Territories"].Columns["TerritoryID"], m_DataSet.Tables["EmployeeTerritories"].Columns["TerritoryID"]));
			// Region is the parent of Territories through RegionID, and the RegionItem property
			// looks this relation up by its name.
			m_DataSet.Relations.Add(new DataRelation("RegionRegionIDTerritoriesRegionID", m_DataSet.Tables["Region"].Columns["RegionID"], m_DataSet.Tables["Territories"].Columns["RegionID"]));

			#endregion

			m_DataSet.EnforceConstraints = false;

			//Hook up event handler
			m_ItemAddedDelegate += new DIALOG.Framework.ItemAddedDelegate(ItemAddedHandler);
		}

		private void ItemAddedHandler(DIALOG.Framework.IDataItem item)
		{
			
		}

		#endregion

		#region IDataCollection Members
			
		DataSet DIALOG.Framework.IDataCollection.DataSet
		{
			get {return DataSet;} 
			set {DataSet = value;}
		}

		DataTable DIALOG.Framework.IDataCollection.BaseTable
		{
			get {return BaseTable;} 
			set {BaseTable = value;}
		}

		IList DIALOG.Framework.IDataCollection.Items
		{
			get {return Items;} 
		}

		DIALOG.Framework.IDataItem DIALOG.Framework.IDataCollection.ParentItem
		{
			get {return ParentItem;} 
			set {ParentItem = value;}
		}

		#endregion
	}
	#endregion
	#region TerritoriesItem
	public class TerritoriesItem : DIALOG.Framework.IDataItem
	{
		private  TerritoriesCollection m_Collection;
		private  DataRow m_DataRow;
		private  ArrayList m_ActiveCollections;
		private  ArrayList m_ActiveParents;

		#region Construction

		/// <summary>Initializes a new instance, with a new DataSet, and default values.</summary>
		public TerritoriesItem() : this(new TerritoriesCollection()) {}

		/// <summary>
		/// Creating the item adds a new row to the collection's table at once, and Init then lists
		/// the item in the collection.
		/// </summary>
		internal TerritoriesItem(TerritoriesCollection collection)
		{
			m_Collection = collection;
			DataRow dataRow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(dataRow);
			m_DataRow = dataRow;
	
			Init();
		}

		/// <summary>
		/// <para>Initializes a new instance from TerritoriesCollection.</para>
		/// <para>The source TerritoriesCollection will be filtered according to TerritoriesCollection.Filter.</para>
		/// <para>Note:  DataRow will reference item.Collection.BaseTable, which will in turn reference base.Collection.DataSet.Tables["Territories"]</para>
		/// </summary>
		/// <param name="item">Item to base this instance on.</param>
		/// <remarks>If after filtering, the item does not point to a single row, IsValid will be false.</remarks>
		public TerritoriesItem(TerritoriesItem item) 
		{
			// The copy is valid only when the filter matches exactly one row; if it matches none
			// or several, m_DataRow stays null and IsValid is false.
			TerritoriesCollection items = new TerritoriesCollection(item.Collection);
			if(items.Count == 1)
			{
				m_Collection = items;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal TerritoriesItem(DataRow territoriesRow, TerritoriesCollection collection) 
		{
			m_Collection = collection;
			m_DataRow = territoriesRow;

			Init();
		}

		/// <summary>
		/// True if underlying DataRow is not null, false otherwise.
		/// </summary>
		public bool IsValid 
		{
			get {return (m_DataRow != null); } 
		}

		#endregion
		#region Public Properties

		///<value>Represents a value in the database.</value>
		public string TerritoryID 
		{
			// This cast throws if the column holds DBNull, so check TerritoryIDIsNull first when
			// the value may be missing.
			get {return (string)m_DataRow["TerritoryID"]; }
			set 
			{
				// A null value fails here, because Length is read before the row is touched at
				// all.
				if(value.Length > 20)
					throw new DataException("The maximum length for TerritoryID cannot exceed 20.");
				
				m_DataRow["TerritoryID"] = value;
			}
		}

		///<value>Represents a value in the database.</value>
		public string TerritoryDescription 
		{
			get {return (string)m_DataRow["TerritoryDescription"]; }
			set 
			{
				if(value.Length > 50)
					throw new DataException("The maximum length for TerritoryDescription cannot exceed 50.");
				
				m_DataRow["TerritoryDescription"] = value;
			}
		}

		///<value>Represents a value in the database.</value>
		public int RegionID 
		{
			get {return (int)m_DataRow["RegionID"]; }
			set 
			{
				m_DataRow["RegionID"] = value;
			}
		}

		/// <value><para>Returns the active relations for this instance.  If the collection already exists it will be retreived and returned, otherwise it will be created, filtered, as-needed, and returned.</para></value>
		public EmployeeTerritoriesCollection EmployeeTerritoriesCollection
		{
			get 
			{
				EmployeeTerritoriesCollection collection = null;

				// A child collection is built once and cached in m_ActiveCollections, so every
				// later read returns that same instance.
				for(int i=0; i<m_ActiveCollections.Count; i++)
					if(m_ActiveCollections[i].GetType() == typeof(EmployeeTerritoriesCollection))
					{
						collection = (EmployeeTerritoriesCollection)m_ActiveCollections[i];
						break;
					}

				if(collection == null)
				{
					EmployeeTerritoriesItem item = new EmployeeTerritoriesItem();

					// A template item receives this row's key values, and its collection's Filter
					// is then used to load the matching child rows.
					foreach(DataRelation r in item.Collection.BaseTable.ParentRelations)
						if(r.ParentTable.TableName == this.DataRow.Table.TableName)
							for(int j=0; j<r.ChildColumns.Length; j++)
							{
								DataColumn parentColumn = r.ParentColumns[j];
								DataColumn childColumn = r.ChildColumns[j];
								item.DataRow[childColumn] = this.DataRow[parentColumn.ColumnName]; 
							}

					collection = new EmployeeTerritoriesCollection(item.Collection);

					for(int i=0; i<collection.Items.Count; i++)
						DIALOG.Framework.MergeHelper.Merge(collection[i], m_Collection.DataSet);

					// The child collection is pointed at this item's DataSet, so that saving
					// cascades through a single DataSet.
					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					// Items added to the child collection later record this item as their active
					// parent.
					collection.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(CollectionItemAdded);

					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}

		/// <value><para>Returns the active relations for this instance.  If the collection already exists it will be retreived and returned, otherwise it will be created, filtered, as-needed, and returned.</para></value>
		public RegionItem RegionItem
		{
			get 
			{
				RegionItem item = null;

				for(int i=0; i<m_ActiveParents.Count; i++)
					if(m_ActiveParents[i].GetType() == typeof(RegionItem))
					{
						item = (RegionItem)m_ActiveParents[i];
						break;
					}

				if(item == null)
				{
					item = new RegionItem();

					DataRelation r = m_Collection.DataSet.Relations["RegionRegionIDTerritoriesRegionID"];

					// When the parent row is already in the DataSet it is reused; otherwise it is
					// looked up by key and then merged into the DataSet.
					DataRow parentRow = this.DataRow.GetParentRow(r);
					if(parentRow == null)
					{
						for(int i=0; i<r.ParentColumns.Length; i++)
							item.DataRow[r.ParentColumns[i].ColumnName] = this.DataRow[r.ChildColumns[i].ColumnName];

						RegionItem found = new RegionItem(item);
						// When no single region matches the key, the new RegionItem that holds
						// this row's key stands in, so the key copied back is unchanged.
						if(found.IsValid)
							item = found;

						DIALOG.Framework.MergeHelper.Merge(item, m_Collection.DataSet);

						for(int i=0; i<r.ChildColumns.Length; i++)
						{
							DataColumn parentColumn = r.ParentColumns[i];
							DataColumn childColumn = r.ChildColumns[i];
							this.DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else
					{
						// The row that was created for the new item is dropped, so that no stray
						// blank row is left in its table.
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}

					item.Collection.DataSet = m_Collection.DataSet;

					if(m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}

				return item;
			}
			set
			{
				if(value != null)
				{
					RegionItem newItem = value;

					// Only one parent of each type is kept, so the previous RegionItem is replaced
					// by the new one.
					for(int i=0; i<m_ActiveParents.Count; i++)
						if(m_ActiveParents[i].GetType() == newItem.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}

					// Adding this item to the region's collection copies the region's key into
					// RegionID.
					newItem.TerritoriesCollection.Add(this);

					if(m_ActiveParents.IndexOf(newItem) < 0)
						m_ActiveParents.Add(newItem);
				}
				else
					throw new Exception("Can not assign RegionItem to null.");
			}
		}

		/// <summary>Filter the associated TerritoriesCollection.</summary>
		public string Filter
		{
			get {return m_Collection.Filter;}
			set {m_Collection.Filter = value;}
		}

		#endregion

		#region Public Methods

		/// <summary>Check to see if the underlying value is DBNull.</summary>
		/// <returns>Returns true if it TerritoryID is null, false otherwise.</returns>
		public bool TerritoryIDIsNull()
		{
			return m_DataRow.IsNull("TerritoryID");
		}

		/// <summary>Check to see if the underlying value is DBNull.</summary>
		/// <returns>Returns true if it TerritoryDescription is null, false otherwise.</returns>
		public bool TerritoryDescriptionIsNull()
		{
			return m_DataRow.IsNull("TerritoryDescription");
		}

		/// <summary>Check to see if the underlying value is DBNull.</summary>
		/// <returns>Returns true if it RegionID is null, false otherwise.</returns>
		public bool RegionIDIsNull()
		{
			return m_DataRow.IsNull("RegionID");
		}

		/// <summary>
		/// <para>Saves changes to this instance, <see cref="TerritoriesCollection"/>, and cascades changes to child and parent items.</para>
		/// <para>When cascading, this instance would be checked to see what active parents/children it has as members.  If it has any, then all those items would be saved as well.  This process then continues for each one of those items.</para>
		/// </summary>
		public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Issues a delete command and calls Save.</para>
		/// <para>m_DataRow is also set to null.</para>
		/// </summary>
		public void Delete(bool cascade)
		{
			// The row is first marked as deleted and then saved; after that the item is invalid,
			// and reading any property throws.
			m_DataRow.Delete();
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}

		/// <summary>
		/// <para>Selects a single record based on the primary key of this instance in addition to the filter of this.Collection (if any).</para>
		/// <para>Runs the query against this.Collection.BaseTable to retreive the row, then removes any active collections/parents since those may be in danger of being overwritten and sets this.DataRow to Null.</para>
		/// <para>Finaly, it sets this.DataRow to the result of a merge operation of the retreived row.</para>
		/// <para>Does not affect column flags.</para>
		/// <para>Note: For filters that will return multiple records, use a collection level select (via IndividualData.Collection.Select).</para>
		/// </summary>
		public void Select()
		{
			// The lookup runs before the old row is removed, because the filter copy needs this
			// item's collection to be intact.
			TerritoriesItem item = new TerritoriesItem(this);

			if(!item.IsValid)
				throw new Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			ActiveParents.Clear();
			ActiveCollections.Clear();
			// Cached parents and children may point at data that the merge overwrites, so they are
			// dropped along with the old row.
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = DIALOG.Framework.MergeHelper.Merge(item, m_Collection.DataSet);
		}

		#endregion
		#region Public and Private Properties

		internal TerritoriesCollection Collection
		{
			get {return m_Collection;} 
		}

		internal DataRow DataRow
		{
			get {return m_DataRow;}
			set {m_DataRow = value;}
		}

		internal ArrayList ActiveCollections
		{
			get {return m_ActiveCollections;}
		}

		internal ArrayList ActiveParents
		{
			get {return m_ActiveParents;}
		}

		internal int Index
		{
			get {return m_Collection.IndexOf(this);}
		}

		#endregion

		#region Internal Methods

		internal DataSet GetDataSet()
		{
			// Clone copies only the schema, so the returned DataSet holds just this row and its
			// EmployeeTerritories child rows.
			DataSet dataSet = m_Collection.DataSet.Clone();
			dataSet.Tables["Territories"].ImportRow(m_DataRow);

			DataRow[] childRows = m_DataRow.GetChildRows("TerritoriesTerritoryIDEmployeeTerritoriesTerritoryID");
			for(int i=0; i<childRows.Length; i++)
				dataSet.Tables["EmployeeTerritories"].ImportRow(childRows[i]);

			return dataSet;
		}

		#endregion

		#region Private Methods

		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();

			// Items.Add goes directly to the list, which skips Add's key copying and its merge;
			// the row already lives in this collection's table.
			m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(DIALOG.Framework.IDataItem item)
		{
			// An item is never registered twice as having this item for its parent.
			if(item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		#endregion

		#region IDataItem Members

		DIALOG.Framework.IDataCollection DIALOG.Framework.IDataItem.Collection
		{
			get {return Collection;} 
		}

		DataRow DIALOG.Framework.IDataItem.DataRow
		{
			get {return DataRow;} 
			set {DataRow = value;}
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveCollections
		{
			get {return ActiveCollections;} 
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveParents
		{
			get {return ActiveParents;} 
		}

		#endregion
	}
	#endregion
}
