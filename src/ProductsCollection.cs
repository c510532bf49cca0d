/*
 * Keeps a list of ProductsItem wrappers over rows of a private DataSet that Init builds with four
 * tables and three relations, with constraint checking switched off. Loading builds SQL with
 * QueryHelper from an example collection, fills the Products table with
 * DataAccessHelper.SelectInto, then wraps each row in an item. Add copies key values from any
 * parent table holding exactly one row, merges the item into this DataSet through MergeHelper and
 * raises ItemAdded. Removing or clearing entries also drops their rows from the base table through
 * the CollectionBase hooks, and Save and Delete pass the whole collection to
 * DataAccessHelper.Save.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG {

	/// <summary>
	/// Represents a collection of ProductsItem.
	/// </summary>
	public class ProductsCollection : CollectionBase, IDataCollection {

		/// <summary>
		/// Created by Init. It can be replaced through the DataSet setter, which lets another
		/// object share its tables.
		/// </summary>
		private DataSet m_DataSet = null;

		/// <summary>
		/// Products table of m_DataSet after Init. It is the target of SelectInto and of the row
		/// removals in OnRemove and OnClear. The BaseTable setter can point it at a table in
		/// another DataSet.
		/// </summary>
		private DataTable m_BaseTable = null;

		/// <summary>
		/// Only stored and returned through ParentItem; nothing in this class reads it.
		/// </summary>
		private IDataItem m_ParentItem = null;

		/// <summary>
		/// When null, Select uses BuildAdHocSelect. Otherwise the text is appended after
		/// BuildAdHocSelectAll with one space between them.
		/// </summary>
		private string m_Filter = null;

		/// <summary>
		/// Creates and initializes a new instance of ProductsCollection.
		/// </summary>
		public ProductsCollection() {

			Init();
		}

		/// <summary>
		/// Creates and initializes a new instance of ProductsCollection.
		/// </summary>
		/// <param name="collection">An example ProductsCollection used for the Select method.</param>
		public ProductsCollection(ProductsCollection collection) {

			// Init must run first so that m_BaseTable exists before SelectInto writes into it.
			Init();

			// A null example leaves an empty collection that has only the schema.
			if (collection != null) {

				string sql;

				// The SQL is built from the example collection's items, but the rows land in this
				// new instance's own table.
				QueryHelper helper = new QueryHelper(collection);

				if (collection.Filter == null)
					sql = helper.BuildAdHocSelect();
				else
					sql = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				// A zero-length SQL string skips the query and leaves the collection empty.
				if (sql.Length > 0) {

					DataAccessHelper.SelectInto(sql, m_BaseTable);

					// The ProductsItem(DataRow, collection) constructor already puts itself into
					// List through Items. This Add call therefore only finds it and returns its
					// index, with no key copy, merge or ItemAdded.
					for (int i=0; i < this.BaseTable.Rows.Count; i++)
						this.Add(new ProductsItem(m_BaseTable.Rows[i],  this));
				}
			}
		}

#region [ Public Methods ]

		/// <summary>
		/// Gets or sets a custom filter string that will be used on the next Select operation.
		/// </summary>
		public string Filter {
			get {
				return m_Filter;
			}
			set {
				m_Filter = value;
			}
		}

		/// <summary>
		/// Gets the ProductsItem at the specified index.
		/// </summary>
		public ProductsItem this[int index] {
			get {
				// Casts the stored entry. An index outside 0..Count-1 makes the List indexer
				// throw.
				return (ProductsItem) List[index];
			}
		}

		/// <summary>
		/// Adds an existing ProductsItem instance to the collection.
		/// </summary>
		/// <param name="item">The item instance that will be added.</param>
		/// <returns>The zero-based index where the item was added.</returns>
		public int Add(ProductsItem item) {

			int newIndex = -1;

			// ProductsItem does not override Equals, so this is a reference check. An item already
			// present returns its current index unchanged.
			if (!this.List.Contains(item)) {

				// With the Init schema, the parent relations are the Categories and Suppliers
				// links. Only a parent table holding exactly one row is used: if Categories holds
				// a single row with CategoryID 7, the item's CategoryID becomes 7. With zero or
				// two rows, the item's column is left alone.
				for (int i=0; i < this.BaseTable.ParentRelations.Count; i++) {

					DataRelation relation = this.BaseTable.ParentRelations[i];

					DataTable dataTable = relation.ParentTable;

					if (dataTable.Rows.Count != 1)
						continue;

					for (int ii=0; ii <dataTable.Rows.Count; ii++) {

						DataRow dataRow = dataTable.Rows[ii];

						for(int cc=0; cc < relation.ParentColumns.Length; cc++) {

							DataColumn parentColumn = relation.ParentColumns[cc];
							
							DataColumn childColumn = relation.ChildColumns[cc];

							// Writes by column name into the item's own row, which may sit in a
							// different table from m_BaseTable.
							item.DataRow[childColumn.ColumnName] = dataRow[parentColumn];
						}
					}
				}

				// Runs after the key copy, so the values written above are on the item's row when
				// MergeHelper.Merge receives it.
				MergeHelper.Merge(item, m_DataSet);

				newIndex = List.Add(item);

				// Init subscribes a no-op handler, so the delegate is never null when raised here.
				ItemAdded(item);
			}
			else {
				newIndex = List.IndexOf(item);
			}

			return newIndex;
		}

		/// <summary>
		/// Indicates if the collection contains the specified ProductsItem.
		/// </summary>
		/// <param name="item">The ProductsItem instance to locate in the collection.</param>
		/// <returns>True if found; otherwise false.</returns>
		public bool Contains(ProductsItem item) {

			return List.Contains(item);
		}

		/// <summary>
		/// Gets the zero-based index of the specified ProductsItem.
		/// </summary>
		/// <param name="item">The ProductsItem instance to locate in the collection.</param>
		/// <returns>Zero-based index if found; otherwise -1.</returns>
		public int IndexOf(ProductsItem item) {

			return List.IndexOf(item);
		}

		/// <summary>
		/// Removes the specified ProductsItem and its corresponding data row from the collection.
		/// </summary>
		/// <param name="item">The ProductsItem instance to remove from the collection.</param>
		public void Remove(ProductsItem item) {

			// List.Remove calls OnRemove first, so the item's row leaves the base table before the
			// entry leaves the list. An item not in the list makes List.Remove throw an
			// ArgumentException.
			List.Remove(item);
		}

		/// <summary>
		/// Creates a new ProductsItem instance, adds it to the collection and returns its reference.
		/// </summary>
		/// <returns>The reference for the new ProductsItem.</returns>
		public ProductsItem NewProductsItem() {

			// The parameterless ProductsItem constructor gives the item a separate new
			// ProductsCollection. Add then copies parent keys and merges the item into this
			// collection's DataSet.
			ProductsItem item = new ProductsItem();

			Add(item);

			return item;
		}

		/// <summary>
		/// Inserts, modifies or deletes rows in the database to match all items in the collection.
		/// </summary>
		/// <param name="cascade">Indicates if all changes should cascade.</param>
		public void Save(bool cascade) {

			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Deletes the corresponding database rows from all the items in the collection.
		/// </summary>
		/// <param name="cascade">Indicates if the Delete operation should cascade.</param>
		public void Delete(bool cascade) {

			// Rows in Added state are removed from their table outright by DataRow.Delete. Other
			// rows are only marked Deleted until the save. The items themselves stay in the list.
			for (int i=0; i < Count; i++) {
                
				IDataItem item = this[i];

				item.DataRow.Delete();
            }

			// One save after all rows are marked, so every deletion goes through a single
			// DataAccessHelper.Save call.
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Loads the collection with all database rows that match the query by example (QBE) instance.
		/// </summary>
		public void Select() {

			string sql;

			// The helper is built from this collection, so the current items act as the query
			// example.
			QueryHelper helper = new QueryHelper(this);

			if (Filter == null)
				sql = helper.BuildAdHocSelect();
			else
				sql = helper.BuildAdHocSelectAll() + " " + Filter;

			// The SQL is built before Clear, because Clear removes the example items and their
			// rows.
			Clear();

			if (sql.Length > 0) {

				DataAccessHelper.SelectInto(sql, m_BaseTable);

				for (int i=0; i < this.BaseTable.Rows.Count; i++)
					this.Add(new ProductsItem(m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>
		/// Loads the collection with all matching rows from the database.
		/// </summary>
		public void SelectAll() {

			// Only rows that SelectInto adds after the existing ones get wrapped. For example, 3
			// rows before and 8 after wraps indexes 3 to 7. Existing items are kept, since there
			// is no Clear.
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto((new QueryHelper(this)).BuildAdHocSelectAll(), m_BaseTable);

			for (int i=rowsBefore; i < m_BaseTable.Rows.Count; i++)
					this.Add(new ProductsItem(m_BaseTable.Rows[i], this));
		}

		#endregion

#region [ Public Interface Properties ]

		/// <summary>
		/// These explicit IDataCollection members forward to the internal properties below, so
		/// framework helpers see the same state.
		/// </summary>
		DataSet IDataCollection.DataSet {
			get { return DataSet; }
			set { DataSet = value; }
		}

		DataTable IDataCollection.BaseTable {
			get { return BaseTable; }
			set { BaseTable = value; }
		}

		IList IDataCollection.Items {
			get { return Items; }
		}

		IDataItem IDataCollection.ParentItem {
			get { return ParentItem; }
			set { ParentItem = value; }
		}

#endregion

#region [ Internal Members ]
		/// <summary>
		/// Setting this does not repoint m_BaseTable. Callers set BaseTable to the matching table
		/// themselves, as ProductsItem does for the order-details collection it creates.
		/// </summary>
		internal DataSet DataSet {
			get {
				return m_DataSet;
			} 
			set {
				m_DataSet = value;
			}
		}

		internal DataTable BaseTable {
			get {
				return m_BaseTable;
			}
			set {
				m_BaseTable = value;
			}
		}

		/// <summary>
		/// Returns the inner List itself, so adding through it skips Add's key copy, merge and
		/// ItemAdded. ProductsItem.Init adds itself this way.
		/// </summary>
		internal IList Items {
			get {
				return List;
			}
		}

		internal IDataItem ParentItem {
			get {
				return m_ParentItem;
			} 
			set {
				m_ParentItem = value;
			}
		}

		internal event ItemAddedDelegate ItemAdded;
		
#endregion

#region [ Overridden Methods ]

		/// <summary>
		/// CollectionBase calls this before the entry is removed. A null DataRow, as left by
		/// ProductsItem.Delete or an unmatched example constructor, is skipped.
		/// </summary>
		protected override void OnRemove(int index, object value) {

			IDataItem dataItem = (IDataItem) value;

			if (dataItem.DataRow != null)
				m_BaseTable.Rows.Remove(dataItem.DataRow);
		}
		
		/// <summary>
		/// Runs before the list is emptied, so this[i] still returns every item while their rows
		/// are removed from the base table.
		/// </summary>
		protected override void OnClear() {

			for(int i=0; i < this.Count; i++)
				if (this[i].DataRow != null)
					this.BaseTable.Rows.Remove(this[i].DataRow);
		}
#endregion

#region [ Private ]
		/// <summary>
		/// Builds the schema. Table and column names must match the literals that ProductsItem uses
		/// for relation lookups, GetChildRows and ImportRow.
		/// </summary>
		private void Init() {

			m_DataSet = new DataSet();
			
			m_DataSet.Tables.Add("Products");

			m_BaseTable = m_DataSet.Tables["Products"];
			
			ArrayList primaryKeyColumns = new ArrayList();

			DataColumn dataColumn;

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ProductID";

			dataColumn.DataType = typeof(int);

			// With seed -1 and step -1, the first new row gets ProductID -1, the next -2, and so
			// on, so locally made keys stay below zero.
			dataColumn.AutoIncrement = true;

			dataColumn.AutoIncrementSeed = -1;

			dataColumn.AutoIncrementStep = -1;

			dataColumn.Unique = true;

			dataColumn.AllowDBNull = false;

			
			// Key columns are collected in the ArrayList, then copied to the DataColumn array that
			// PrimaryKey needs.
			primaryKeyColumns.Add(dataColumn);

			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ProductName";

			dataColumn.DataType = typeof(string);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "SupplierID";

			dataColumn.DataType = typeof(int);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "CategoryID";

			dataColumn.DataType = typeof(int);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "QuantityPerUnit";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "UnitPrice";

			dataColumn.DataType = typeof(decimal);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "UnitsInStock";

			dataColumn.DataType = typeof(short);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "UnitsOnOrder";

			dataColumn.DataType = typeof(short);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ReorderLevel";

			dataColumn.DataType = typeof(short);

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Discontinued";

			dataColumn.DataType = typeof(bool);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Products"].Columns.Add(dataColumn);
			
			DataColumn[] primaryKeys = new DataColumn[primaryKeyColumns.Count];

			primaryKeyColumns.CopyTo(primaryKeys);

			m_DataSet.Tables["Products"].PrimaryKey = primaryKeys;
			
			// Order Details has a two-column primary key, OrderID plus ProductID.
			m_DataSet.Tables.Add("Order Details");

			primaryKeyColumns = new ArrayList();

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "OrderID";

			dataColumn.DataType = typeof(int);

			dataColumn.Unique = true;

			dataColumn.AllowDBNull = false;

			
			primaryKeyColumns.Add(dataColumn);

			m_DataSet.Tables["Order Details"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ProductID";

			dataColumn.DataType = typeof(int);

			dataColumn.Unique = true;

			dataColumn.AllowDBNull = false;

			
			primaryKeyColumns.Add(dataColumn);

			m_DataSet.Tables["Order Details"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "UnitPrice";

			dataColumn.DataType = typeof(decimal);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Order Details"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Quantity";

			dataColumn.DataType = typeof(short);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Order Details"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Discount";

			dataColumn.DataType = typeof(float);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Order Details"].Columns.Add(dataColumn);
			
			primaryKeys = new DataColumn[primaryKeyColumns.Count];

			primaryKeyColumns.CopyTo(primaryKeys);

			m_DataSet.Tables["Order Details"].PrimaryKey = primaryKeys;
			

			// Categories and Suppliers repeat the Products pattern: an auto-incrementing int key
			// counting down from -1, then data columns.
			m_DataSet.Tables.Add("Categories");

			primaryKeyColumns = new ArrayList();

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "CategoryID";

			dataColumn.DataType = typeof(int);

			dataColumn.AutoIncrement = true;

			dataColumn.AutoIncrementSeed = -1;

			dataColumn.AutoIncrementStep = -1;

			dataColumn.Unique = true;

			dataColumn.AllowDBNull = false;

			
			primaryKeyColumns.Add(dataColumn);

			m_DataSet.Tables["Categories"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "CategoryName";

			dataColumn.DataType = typeof(string);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Categories"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Description";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Categories"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Picture";

			dataColumn.DataType = typeof(byte[]);

			
			m_DataSet.Tables["Categories"].Columns.Add(dataColumn);
			
			primaryKeys = new DataColumn[primaryKeyColumns.Count];

			primaryKeyColumns.CopyTo(primaryKeys);

			m_DataSet.Tables["Categories"].PrimaryKey = primaryKeys;
			

			m_DataSet.Tables.Add("Suppliers");

			primaryKeyColumns = new ArrayList();

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "SupplierID";

			dataColumn.DataType = typeof(int);

			dataColumn.AutoIncrement = true;

			dataColumn.AutoIncrementSeed = -1;

			dataColumn.AutoIncrementStep = -1;

			dataColumn.Unique = true;

			dataColumn.AllowDBNull = false;

			
			primaryKeyColumns.Add(dataColumn);

			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "CompanyName";

			dataColumn.DataType = typeof(string);

			dataColumn.AllowDBNull = false;

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ContactName";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "ContactTitle";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Address";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "City";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Region";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "PostalCode";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Country";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Phone";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "Fax";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			

			dataColumn = new DataColumn();

			dataColumn.ColumnName = "HomePage";

			dataColumn.DataType = typeof(string);

			
			m_DataSet.Tables["Suppliers"].Columns.Add(dataColumn);
			
			primaryKeys = new DataColumn[primaryKeyColumns.Count];

			primaryKeyColumns.CopyTo(primaryKeys);

			m_DataSet.Tables["Suppliers"].PrimaryKey = primaryKeys;
			
			// Products is the parent of Order Details, and Categories and Suppliers are parents of
			// Products. ProductsItem looks these relations up by the names given here.
			DataRelation dataRelation;

			dataRelation = new DataRelation("ProductsProductIDOrderDetailsProductID",
				m_DataSet.Tables["Products"].Columns["ProductID"],
				m_DataSet.Tables["Order Details"].Columns["ProductID"]);

			m_DataSet.Relations.Add(dataRelation);
			

			dataRelation = new DataRelation("CategoriesCategoryIDProductsCategoryID",
				m_DataSet.Tables["Categories"].Columns["CategoryID"],
				m_DataSet.Tables["Products"].Columns["CategoryID"]);

			m_DataSet.Relations.Add(dataRelation);
			

			dataRelation = new DataRelation("SuppliersSupplierIDProductsSupplierID",
				m_DataSet.Tables["Suppliers"].Columns["SupplierID"],
				m_DataSet.Tables["Products"].Columns["SupplierID"]);

			m_DataSet.Relations.Add(dataRelation);

			// With constraints off, rows can be loaded or merged without a matching parent row.
			// For example, a product with CategoryID 5 loads while Categories is empty.
			m_DataSet.EnforceConstraints = false;

			// The no-op subscription keeps ItemAdded non-null for the call in Add.
			ItemAdded += new ItemAddedDelegate(ItemAddedHandler);
		}

		private void ItemAddedHandler(IDataItem item) {

		}
#endregion
	}
}
