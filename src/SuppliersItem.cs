namespace DIALOG
{
	using System;

	/// <summary>
	/// This is the repository base for the <c>SuppliersItem</c>
	/// </summary>
	public class SuppliersItem : DIALOG.Framework.IDataItem
	{
		/// <summary>
		/// Constructor for the <c>SuppliersItem</c> class. The 
		/// contructor creates a new collection and passes it to
		/// the other constructor.
		/// </summary>
		public SuppliersItem()
            : this(new SuppliersCollection())
        {
		}


		/// <summary>
		/// Constructor for the <c>SuppliersItem</c> that takes a 
		/// <c>SuppliersCollection</c>, and set up a new <c>DataRow</c>
		/// for this item.
		/// </summary>
		internal SuppliersItem(DIALOG.SuppliersCollection collection)
		{
			this.m_Collection = collection;
            // The row joins BaseTable at once, so it is in the table before any property is set.
            System.Data.DataRow newRow = this.m_Collection.BaseTable.NewRow();
            this.m_Collection.BaseTable.Rows.Add(newRow);
            this.m_DataRow = newRow;

            Init();
		}


		/// <summary>
		/// Contructor for the <c>SuppliersItem</c> class to create a new <c>SuppliersItem</c> based
		/// on an existing <c>SuppliersItem</c>.
		/// </summary>
		/// <param name="item">The <c>SuppliersItem</c> whose collection settings are used for the select.</param>
		public SuppliersItem(DIALOG.SuppliersItem item)
		{
			// The query follows item's collection and its Filter. Only an exact single match is
			// adopted. With no match or several matches, every field stays null, IsValid returns
			// false and property access throws NullReferenceException.
			DIALOG.SuppliersCollection collection = new DIALOG.SuppliersCollection(item.Collection);
			
			if (collection.Count == 1)
			{
				// This object is not added to the collection's list. It shares the row and both
				// ArrayList instances with the matched item, so changes to either list show in
				// both.
				this.m_Collection = collection;
				this.m_ActiveCollections = this.m_Collection[0].ActiveCollections;
				this.m_ActiveParents = this.m_Collection[0].ActiveParents;
				this.m_DataRow = this.m_Collection[0].DataRow;
			}
		}
			

		/// <summary>
		/// Constructor for the <c>SuppliersItem</c> class which 
		/// takes a <c>DataRow</c> and a <c>SuppliersCollection</c>.
		/// </summary>
		/// <param name="suppliersRow">
		/// The <c>DataRow</c> containing the information 
		/// for this <c>SuppliersItem</c>.
		/// </param>
		/// <param name="collection">
		/// The <c>SuppliersCollection</c> to add the item.
		/// </param>
		internal SuppliersItem(System.Data.DataRow suppliersRow, DIALOG.SuppliersCollection collection)
		{
			this.m_Collection = collection;
			// The row is used as given and is not added to BaseTable here.
			this.m_DataRow = suppliersRow;
            Init();
		}


		/// <summary>
        /// Checks for validity by verifying there is an associated 
        /// <see cref="System.Data.DataRow" /> object.
		/// </summary>
        public bool IsValid
		{
			get
			{
				// IsValid is false after Delete, or after the copy constructor found no single
				// match.
				return this.m_DataRow != null;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>SupplierID</c> property.
		/// </summary>
		public int SupplierID
		{
			get
			{
				// The cast throws InvalidCastException when the column holds DBNull. The same
				// holds for every getter below, so check the matching IsNull method first.
				return (int)this.m_DataRow["SupplierID"];
			}
			set
			{
				this.m_DataRow["SupplierID"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>CompanyName</c> property.
		/// </summary>
		public string CompanyName
		{
			get
			{
				return (string)this.m_DataRow["CompanyName"];
			}
			set
			{
				// The length is checked before the row is written, so an over-long value leaves
				// the row unchanged. A null value throws on Length, so nullable columns are
				// cleared through their SetNull methods.
				if (value.Length > 40)
					throw new System.Data.DataException("The maximum length for CompanyName cannot exceed 40.");
				this.m_DataRow["CompanyName"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>ContactName</c> property.
		/// </summary>
		public string ContactName
		{
			get
			{
				return (string)this.m_DataRow["ContactName"];
			}
			set
			{
				if (value.Length > 30)
					throw new System.Data.DataException("The maximum length for ContactName cannot exceed 30.");
				this.m_DataRow["ContactName"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>ContactTitle</c> property.
		/// </summary>
		public string ContactTitle
		{
			get
			{
				return (string)this.m_DataRow["ContactTitle"];
			}
			set
			{
				if (value.Length > 30)
					throw new System.Data.DataException("The maximum length for ContactTitle cannot exceed 30.");
				this.m_DataRow["ContactTitle"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>Address</c> property.
		/// </summary>
		public string Address
		{
			get
			{
				return (string)this.m_DataRow["Address"];
			}
			set
			{
				if (value.Length > 60)
					throw new System.Data.DataException("The maximum length for Address cannot exceed 60.");
				this.m_DataRow["Address"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>City</c> property.
		/// </summary>
		public string City
		{
			get
			{
				return (string)this.m_DataRow["City"];
			}
			set
			{
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for City cannot exceed 15.");
				this.m_DataRow["City"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>Region</c> property.
		/// </summary>
		public string Region
		{
			get
			{
				return (string)this.m_DataRow["Region"];
			}
			set
			{
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for Region cannot exceed 15.");
				this.m_DataRow["Region"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>PostalCode</c> property.
		/// </summary>
		public string PostalCode
		{
			get
			{
				return (string)this.m_DataRow["PostalCode"];
			}
			set
			{
				if (value.Length > 10)
					throw new System.Data.DataException("The maximum length for PostalCode cannot exceed 10.");
				this.m_DataRow["PostalCode"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>Country</c> property.
		/// </summary>
		public string Country
		{
			get
			{
				return (string)this.m_DataRow["Country"];
			}
			set
			{
				if (value.Length > 15)
					throw new System.Data.DataException("The maximum length for Country cannot exceed 15.");
				this.m_DataRow["Country"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>Phone</c> property.
		/// </summary>
		public string Phone
		{
			get
			{
				return (string)this.m_DataRow["Phone"];
			}
			set
			{
				if (value.Length > 24)
					throw new System.Data.DataException("The maximum length for Phone cannot exceed 24.");
				this.m_DataRow["Phone"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>Fax</c> property.
		/// </summary>
		public string Fax
		{
			get
			{
				return (string)this.m_DataRow["Fax"];
			}
			set
			{
				if (value.Length > 24)
					throw new System.Data.DataException("The maximum length for Fax cannot exceed 24.");
				this.m_DataRow["Fax"] = value;
			}
		}


		/// <summary>
		/// Gets or sets the value for the <c>HomePage</c> property.
		/// </summary>
		public string HomePage
		{
			get
			{
				return (string)this.m_DataRow["HomePage"];
			}
			set
			{
				if (value.Length > 1073741823)
					throw new System.Data.DataException("The maximum length for HomePage cannot exceed 1073741823.");
				this.m_DataRow["HomePage"] = value;
			}
		}

		/// <summary>
		/// Gets the <c>ProductsCollection</c> for the current <c>SuppliersItem</c>.
		/// </summary>
		public DIALOG.ProductsCollection ProductsCollection
		{
			get
			{
				DIALOG.ProductsCollection collection = null;

				// Each item caches at most one ProductsCollection, found by exact type, in
				// m_ActiveCollections. Later reads return the same instance.
				for (int i = 0; i < this.m_ActiveCollections.Count; i++)
				{
					if (this.m_ActiveCollections[i].GetType() == typeof(DIALOG.ProductsCollection))
					{
						collection = (DIALOG.ProductsCollection)this.m_ActiveCollections[i];
						break;
					}
				}

				if (collection == null)
				{
					// The probe item only carries key values. For every parent relation whose
					// parent table has this row's table name, this row's parent columns are copied
					// into the probe row before its collection is passed on.
					DIALOG.ProductsItem item = new DIALOG.ProductsItem();
					for (int i = 0; i < item.Collection.BaseTable.ParentRelations.Count; i++)
					{
						System.Data.DataRelation relation = item.Collection.BaseTable.ParentRelations[i];
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName)
						{
							for (int j = 0; j < relation.ChildColumns.Length; j++)
							{
								System.Data.DataColumn parentColumn = relation.ParentColumns[j];
								System.Data.DataColumn childColumn = relation.ChildColumns[j];
								item.DataRow[childColumn] = this.DataRow[parentColumn.ColumnName];
							}
						}
					}

					collection = new DIALOG.ProductsCollection(item.Collection);
					
					// The loaded items are merged into this item's DataSet while the collection
					// still uses its own tables. Only afterwards are BaseTable and DataSet
					// switched over.
					for (int i = 0; i < collection.Items.Count; i++ )
						DIALOG.Framework.MergeHelper.Merge(collection[i], this.m_Collection.DataSet);
					
					// BaseTable is looked up by name in this item's DataSet, and it becomes null
					// if no table of that name exists. BaseTable and DataSet are switched together
					// so the collection never points at a table outside its own DataSet.
					collection.BaseTable = this.m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = this.m_Collection.DataSet;
					// Only items added after this subscription reach CollectionItemAdded. The
					// items loaded above do not get this item into their ActiveParents through it.
					collection.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(CollectionItemAdded);
					this.m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}

        /// <summary>
        /// The filter for select.
        /// </summary>
        public string Filter
        {
            // The filter lives on the collection, so setting it affects every item sharing that
            // collection and the next Select.
            get { return m_Collection.Filter; }
            set { m_Collection.Filter = value; }
        }


		/// <summary>
		/// Checks if the value for the <c>SupplierID</c> property is <see langword="null"/>.
		/// </summary>
		public bool SupplierIDIsNull()
		{
			return this.m_DataRow.IsNull("SupplierID");
		}


		/// <summary>
		/// Checks if the value for the <c>CompanyName</c> property is <see langword="null"/>.
		/// </summary>
		public bool CompanyNameIsNull()
		{
			return this.m_DataRow.IsNull("CompanyName");
		}


		/// <summary>
		/// Checks if the value for the <c>ContactName</c> property is <see langword="null"/>.
		/// </summary>
		public bool ContactNameIsNull()
		{
			return this.m_DataRow.IsNull("ContactName");
		}


		/// <summary>
		/// Sets the value for the <c>ContactName</c> property to <see langword="null"/>.
		/// </summary>
		public void ContactNameSetNull()
		{
			this.m_DataRow["ContactName"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>ContactTitle</c> property is <see langword="null"/>.
		/// </summary>
		public bool ContactTitleIsNull()
		{
			return this.m_DataRow.IsNull("ContactTitle");
		}


		/// <summary>
		/// Sets the value for the <c>ContactTitle</c> property to <see langword="null"/>.
		/// </summary>
		public void ContactTitleSetNull()
		{
			this.m_DataRow["ContactTitle"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>Address</c> property is <see langword="null"/>.
		/// </summary>
		public bool AddressIsNull()
		{
			return this.m_DataRow.IsNull("Address");
		}


		/// <summary>
		/// Sets the value for the <c>Address</c> property to <see langword="null"/>.
		/// </summary>
		public void AddressSetNull()
		{
			this.m_DataRow["Address"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>City</c> property is <see langword="null"/>.
		/// </summary>
		public bool CityIsNull()
		{
			return this.m_DataRow.IsNull("City");
		}


		/// <summary>
		/// Sets the value for the <c>City</c> property to <see langword="null"/>.
		/// </summary>
		public void CitySetNull()
		{
			this.m_DataRow["City"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>Region</c> property is <see langword="null"/>.
		/// </summary>
		public bool RegionIsNull()
		{
			return this.m_DataRow.IsNull("Region");
		}


		/// <summary>
		/// Sets the value for the <c>Region</c> property to <see langword="null"/>.
		/// </summary>
		public void RegionSetNull()
		{
			this.m_DataRow["Region"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>PostalCode</c> property is <see langword="null"/>.
		/// </summary>
		public bool PostalCodeIsNull()
		{
			return this.m_DataRow.IsNull("PostalCode");
		}


		/// <summary>
		/// Sets the value for the <c>PostalCode</c> property to <see langword="null"/>.
		/// </summary>
		public void PostalCodeSetNull()
		{
			this.m_DataRow["PostalCode"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>Country</c> property is <see langword="null"/>.
		/// </summary>
		public bool CountryIsNull()
		{
			return this.m_DataRow.IsNull("Country");
		}


		/// <summary>
		/// Sets the value for the <c>Country</c> property to <see langword="null"/>.
		/// </summary>
		public void CountrySetNull()
		{
			this.m_DataRow["Country"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>Phone</c> property is <see langword="null"/>.
		/// </summary>
		public bool PhoneIsNull()
		{
			return this.m_DataRow.IsNull("Phone");
		}


		/// <summary>
		/// Sets the value for the <c>Phone</c> property to <see langword="null"/>.
		/// </summary>
		public void PhoneSetNull()
		{
			this.m_DataRow["Phone"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>Fax</c> property is <see langword="null"/>.
		/// </summary>
		public bool FaxIsNull()
		{
			return this.m_DataRow.IsNull("Fax");
		}


		/// <summary>
		/// Sets the value for the <c>Fax</c> property to <see langword="null"/>.
		/// </summary>
		public void FaxSetNull()
		{
			this.m_DataRow["Fax"] = DBNull.Value;
		}


		/// <summary>
		/// Checks if the value for the <c>HomePage</c> property is <see langword="null"/>.
		/// </summary>
		public bool HomePageIsNull()
		{
			return this.m_DataRow.IsNull("HomePage");
		}


		/// <summary>
		/// Sets the value for the <c>HomePage</c> property to <see langword="null"/>.
		/// </summary>
		public void HomePageSetNull()
		{
			this.m_DataRow["HomePage"] = DBNull.Value;
		}

		/// <summary>
		/// Save the current <c>SuppliersItem</c>.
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
		/// Delete the current <c>SuppliersItem</c>.
		/// </summary>
        /// <param name="cascade">
        ///     Set to <see langword="true"/> to cascade the deletion to the children
        ///     or <see langword="false"/> to have the data access layer fix the child 
        ///     references.
        /// </param>
        public void Delete(bool cascade)
		{
            // The row is marked deleted before Save so the save sees the deletion, and it is
            // cleared only afterwards. From then on IsValid is false and property access throws.
            this.m_DataRow.Delete();
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
			this.m_DataRow = null;
		}

		/// <summary>
		/// Selects the <c>SuppliersItem</c> based on the current 
		/// <see cref="SuppliersCollection.Filter"/> setting. This clears out the contents of the 
        /// <see cref="ActiveParents"/> and <see cref="ActiveCollections"/> attributes.
		/// </summary>
		public void Select()
		{
			// The search runs before anything changes, so when no single match exists the
			// exception leaves this item untouched. Zero matches and several matches both throw.
			SuppliersItem that = new SuppliersItem(this);
			if (!that.IsValid)
				throw new System.Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			// Cached parents and child collections belong to the old row, so they are dropped
			// before the row is replaced.
			this.ActiveParents.Clear();
			this.ActiveCollections.Clear();
			// Rows.Remove takes the old row out of the table without marking it deleted, so no
			// deletion is recorded. The row returned by Merge becomes this item's row.
			this.m_DataRow.Table.Rows.Remove(this.m_DataRow);
			this.m_DataRow = DIALOG.Framework.MergeHelper.Merge(that, this.m_Collection.DataSet);
		}

		/// <summary>
		/// Gets a reference to the <c>SuppliersCollection</c>.
		/// </summary>
		internal DIALOG.SuppliersCollection Collection
		{
			get
			{
				return this.m_Collection;
			}
		}

		/// <summary>
		/// Gets and sets the a reference to the <see cref="DataRow"/>.
		/// </summary>
		internal System.Data.DataRow DataRow
		{
			get
			{
				return this.m_DataRow;
			}
			set
			{
				this.m_DataRow = value;
			}
		}

		/// <summary>
		/// Gets a reference for the list of active <see cref="DIALOG.Framework.IDataCollection"/> objects.
		/// </summary>
		internal System.Collections.ArrayList ActiveCollections
		{
			get
			{
				return this.m_ActiveCollections;
			}
		}


		/// <summary>
		/// Gets a reference for the list of active 
		/// <see cref="DIALOG.Framework.IDataItem"/> objects.
		/// </summary>
		internal System.Collections.ArrayList ActiveParents
		{
			get
			{
				return this.m_ActiveParents;
			}
		}


		/// <summary>
		/// Gets the index of this object in the collection.
		/// </summary>
		internal int Index
		{
			get
			{
				return this.m_Collection.IndexOf(this);
			}
		}


		/// <summary>
        /// Gets the <c>DataSet</c> with the 
        /// <see cref="System.Data.DataTableCollection">
        ///     <c>Tables</c>
        /// </see>,
        /// <see cref="System.Data.DataTable">
        ///     <c>DataTable</c>
        /// </see>
        /// <see cref="System.Data.DataSet.Relations">
        ///     <c>DataRelationCollection</c>
        /// </see>,
        /// <see cref="System.Data.DataTable.ChildRelations"> and 
        ///     <c>ParentRelations</c>
        /// </see> needed to
        /// populate a structure hierarchy for the <c>SuppliersItem</c>. This allows ADO.NET
        /// to cycle through the <c>DataRows</c> and detect changes in rows that also have children.
        /// </summary>
        /// <returns>The <c>DataSet</c> for this <c>SuppliersItem</c> and its children </returns>
		internal System.Data.DataSet GetDataSet()
		{
			
			// Clone copies only the schema, so the set starts empty. ImportRow keeps each row's
			// RowState and original values, which lets changes be detected.
			System.Data.DataSet set = this.m_Collection.DataSet.Clone();
			set.Tables["Suppliers"].ImportRow(this.m_DataRow);
			// The relation name must exist in the collection's DataSet, or GetChildRows throws.
			// Only direct Products children are imported.
			System.Data.DataRow[] productsRows = this.m_DataRow.GetChildRows("SuppliersSupplierIDProductsSupplierID");
			for (int i = 0; i < productsRows.Length; i++)
				set.Tables["Products"].ImportRow(productsRows[i]);
			return set;
		}

		/// <summary>
		/// Initialize the <c>SuppliersItem</c> object
		/// </summary>
		private void Init()
		{
			// These lists are created only here. An item from the copy constructor takes them from
			// the matched item instead.
			this.m_ActiveCollections = new System.Collections.ArrayList();
			this.m_ActiveParents = new System.Collections.ArrayList();
			// Adding through Items places the item in the list without calling the collection's
			// Add.
			this.m_Collection.Items.Add(this);
		}

		/// <summary>
		/// Event handler when an item is added to a collection.
		/// </summary>
		/// <param name="item">The <c>DataItem</c> that was added to a collection.</param>
		private void CollectionItemAdded(DIALOG.Framework.IDataItem item)
		{
			// The check keeps this item from appearing twice in ActiveParents when the same child
			// is added again.
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		DIALOG.Framework.IDataCollection DIALOG.Framework.IDataItem.Collection
		{
			get
			{
				return this.Collection;
			}
		}

		System.Data.DataRow DIALOG.Framework.IDataItem.DataRow
		{
			get
			{
				return this.DataRow;
			}
			set
			{
				this.DataRow = value;
			}
		}

		System.Collections.ArrayList DIALOG.Framework.IDataItem.ActiveCollections
		{
			get
			{
				return this.ActiveCollections;
			}
		}

		System.Collections.ArrayList DIALOG.Framework.IDataItem.ActiveParents
		{
			get
			{
				return this.ActiveParents;
			}
		}

		private DIALOG.SuppliersCollection m_Collection;
		private System.Data.DataRow m_DataRow;				// This Item's DataRow
		private System.Collections.ArrayList m_ActiveCollections;
		private System.Collections.ArrayList m_ActiveParents;
	}
}
