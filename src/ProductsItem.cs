using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG {
	/// <summary>
	/// Represents a single item in a ProductsCollection.
	/// </summary>
	public class ProductsItem : IDataItem {

		/// <summary>
		/// This is the collection that owns the item. Its DataSet is the one that parents and child
		/// collections are merged into.
		/// </summary>
		private ProductsCollection m_Collection = null;

		private DataRow m_DataRow = null;

		/// <summary>
		/// These lists cache child collections and parent items, at most one of each type. The
		/// property getters reuse them instead of querying again.
		/// </summary>
		private ArrayList m_ActiveCollections = null;

		private ArrayList m_ActiveParents = null;

		/// <summary>
		/// Creates and initializes a new instance of ProductsItem
		/// </summary>
		public ProductsItem() : this(new ProductsCollection()) { }

		/// <summary>
		/// Creates and initializes a new instance of ProductsItem.
		/// </summary>
		/// <param name="collection">The ProductsCollection that will house this item.</param>
		internal ProductsItem(ProductsCollection collection) {

			// The row is added to the table before Init lists the item. Both must be in place
			// before OnRemove or OnClear can touch it.
			m_Collection = collection;

			DataRow productsRow = m_Collection.BaseTable.NewRow();

			m_Collection.BaseTable.Rows.Add(productsRow);

			m_DataRow = productsRow;

			Init();
		}

		/// <summary>
		/// Creates and initializes a new instance of ProductsItem.
		/// </summary>
		/// <param name="item">An example ProductsItem used for the Select method.</param>
		public ProductsItem(ProductsItem item) {

			// This queries the database using the example item's whole collection as the criteria,
			// including its Filter.
			ProductsCollection tempCollection = new ProductsCollection(item.Collection);

			// Only exactly one match makes this item valid. On zero or several matches every field
			// stays null, so IsValid is false and any other member throws.
			if (tempCollection.Count == 1) {

				m_Collection = tempCollection;
				// This shares the caches and row of the loaded item rather than building new ones.
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		/// <summary>
		/// Creates and initializes a new instance of ProductsItem.
		/// </summary>
		/// <param name="productsRow">The DataRow that this item is a wrapper.</param>
		/// <param name="collection">The ProductsCollection that this item will belong.</param>
		internal ProductsItem(DataRow productsRow, ProductsCollection collection) {

			m_Collection = collection;

			m_DataRow = productsRow;

			Init();
		}

#region [ Public Properties ] 

		/// <summary>
		/// Gets a Boolean value that indicates if this item is valid and not an example.
		/// </summary>
		public bool IsValid {
			get {

				return m_DataRow != null;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's ProductID
		/// </summary>
		public int ProductID {
			get {
				return (int) m_DataRow["ProductID"];
			}
			set {

				m_DataRow["ProductID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's ProductName
		/// </summary>
		public string ProductName {
			get {
				return (string) m_DataRow["ProductName"];
			}
			set {
                // A null value throws from Length. The 40-character limit is checked before the
                // row is touched.
                if (value.Length > 40)
                    throw (new DataException("The maximum length for ProductName " +
                        "cannot exceed 40."));
                
                m_DataRow["ProductName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's SupplierID
		/// </summary>
		public int SupplierID {
			get {
				// A null column value cannot be cast to int and throws. Call SupplierIDIsNull
				// first; the same applies to the other value getters.
				return (int) m_DataRow["SupplierID"];
			}
			set {

				m_DataRow["SupplierID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's CategoryID
		/// </summary>
		public int CategoryID {
			get {
				return (int) m_DataRow["CategoryID"];
			}
			set {

				m_DataRow["CategoryID"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's QuantityPerUnit
		/// </summary>
		public string QuantityPerUnit {
			get {
				return (string) m_DataRow["QuantityPerUnit"];
			}
			set {
                // Null cannot be assigned here; use QuantityPerUnitSetNull. More than 20
                // characters throws DataException.
                if (value.Length > 20)
                    throw (new DataException("The maximum length for QuantityPerUnit " +
                        "cannot exceed 20."));
                
                m_DataRow["QuantityPerUnit"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's UnitPrice
		/// </summary>
		public decimal UnitPrice {
			get {
				return (decimal) m_DataRow["UnitPrice"];
			}
			set {

				m_DataRow["UnitPrice"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's UnitsInStock
		/// </summary>
		public short UnitsInStock {
			get {
				return (short) m_DataRow["UnitsInStock"];
			}
			set {

				m_DataRow["UnitsInStock"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's UnitsOnOrder
		/// </summary>
		public short UnitsOnOrder {
			get {
				return (short) m_DataRow["UnitsOnOrder"];
			}
			set {

				m_DataRow["UnitsOnOrder"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's ReorderLevel
		/// </summary>
		public short ReorderLevel {
			get {
				return (short) m_DataRow["ReorderLevel"];
			}
			set {

				m_DataRow["ReorderLevel"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the data value for this item's Discontinued
		/// </summary>
		public bool Discontinued {
			get {
				return (bool) m_DataRow["Discontinued"];
			}
			set {

				m_DataRow["Discontinued"] = value;
			}
		}

		/// <summary>
		/// Gets the OrderDetailsCollection instance for this item's children.
		/// </summary>
		public OrderDetailsCollection OrderDetailsCollection {
			get {
				OrderDetailsCollection collection = null;

				for (int i=0; i < m_ActiveCollections.Count; i++)
					if (m_ActiveCollections[i].GetType() == typeof(OrderDetailsCollection))
					{
						collection = (OrderDetailsCollection)m_ActiveCollections[i];
						break;
					}

				if (collection == null) {

					// This example item carries this product's key in its ProductID, taken from
					// the relation whose parent table is Products.
					OrderDetailsItem item = new OrderDetailsItem();

					for(int i=0; i < item.Collection.BaseTable.ParentRelations.Count; i++) {

						DataRelation itemRelation = item.Collection.BaseTable.ParentRelations[i];

						if (itemRelation.ParentTable.TableName == DataRow.Table.TableName) {

							for(int cc=0; cc < itemRelation.ChildColumns.Length; cc++) {

								DataColumn parentColumn = itemRelation.ParentColumns[cc];
							
								DataColumn childColumn = itemRelation.ChildColumns[cc];

								item.DataRow[childColumn] = DataRow[parentColumn.ColumnName];
							}
						}
					}

					// This loads the matching order details from the database and merges each one
					// into this item's DataSet.
					collection = new OrderDetailsCollection(item.Collection);

					for(int i=0; i < collection.Items.Count; i++)
						MergeHelper.Merge(collection[i], m_Collection.DataSet);

					// This points the child collection at the shared table and DataSet, so details
					// added later land beside this product.
					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];

					collection.DataSet = m_Collection.DataSet;

					// Details added later get this product registered as their active parent.
					collection.ItemAdded += new ItemAddedDelegate(this.CollectionItemAdded);

					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}

		/// <summary>
		/// Gets or sets the CategoriesItem instance for this item's parent.
		/// </summary>
		public CategoriesItem CategoriesItem {
			get {
				CategoriesItem parentItem = null;

				for (int i=0; i < m_ActiveParents.Count; i++)
					if (m_ActiveParents[i].GetType() == typeof(CategoriesItem))
					{
						parentItem = (CategoriesItem) m_ActiveParents[i];
						break;
					}

				if (parentItem == null) {

					parentItem = new CategoriesItem();
					DataRelation parentRelation = m_Collection.DataSet.Relations["CategoriesCategoryIDProductsCategoryID"];
					// A parent row is found only if it is already merged into the shared DataSet.
					DataRow parentRow = m_DataRow.GetParentRow(parentRelation);

					if (parentRow == null) {
						// This copies this row's CategoryID into a fresh example item and looks it
						// up. With no single match, the example itself becomes the parent.
						for (int i = 0; i < parentRelation.ParentColumns.Length; i++)
							parentItem.DataRow[parentRelation.ParentColumns[i].ColumnName] = m_DataRow[parentRelation.ChildColumns[i].ColumnName];

						CategoriesItem found = new CategoriesItem(parentItem);
						if (found.IsValid)
							parentItem = found;

						MergeHelper.Merge(parentItem, m_Collection.DataSet);

						for(int cc=0; cc < parentRelation.ChildColumns.Length; cc++) {

							DataColumn parentColumn = parentRelation.ParentColumns[cc];
							
							DataColumn childColumn = parentRelation.ChildColumns[cc];

							// Keeps this row's foreign key equal to the key of the parent that was
							// actually merged.
							m_DataRow[childColumn] = parentItem.DataRow[parentColumn.ColumnName];
						}
					}
					else {
						// The parent is already loaded, so the blank row made by new
						// CategoriesItem() is dropped from its own table and the existing row is
						// wrapped.
						parentItem.DataRow.Table.Rows.Remove(parentItem.DataRow);

						parentItem.DataRow = parentRow;
					}

					parentItem.Collection.DataSet = m_Collection.DataSet;

					if (m_ActiveParents.IndexOf(parentItem) < 0) m_ActiveParents.Add(parentItem);
				}

				return parentItem;
			}

			set {

				if (value != null) {

					CategoriesItem newValue = value;

					// Only one cached parent per type is kept. The old one is dropped before the
					// new one is linked.
					for (int i=0; i < m_ActiveParents.Count; i++)
						if (m_ActiveParents[i].GetType() == newValue.GetType()) {
							m_ActiveParents.RemoveAt(i);
							break;
						}

					// Add copies the key of each single-row parent table into this row and merges
					// it into the new parent's DataSet.
					newValue.ProductsCollection.Add(this);

					if (m_ActiveParents.IndexOf(newValue) < 0) m_ActiveParents.Add(newValue);
				}
				else {
					throw (new Exception("Can not assign CategoriesItem to null."));
				}
			}
		}

		/// <summary>
		/// Gets or sets the SuppliersItem instance for this item's parent.
		/// </summary>
		public SuppliersItem SuppliersItem {
			get {
				SuppliersItem parentItem = null;

				for (int i=0; i < m_ActiveParents.Count; i++)
					if (m_ActiveParents[i].GetType() == typeof(SuppliersItem))
					{
						parentItem = (SuppliersItem) m_ActiveParents[i];
						break;
					}

				if (parentItem == null) {

					parentItem = new SuppliersItem();
					DataRelation parentRelation = m_Collection.DataSet.Relations["SuppliersSupplierIDProductsSupplierID"];
					DataRow parentRow = m_DataRow.GetParentRow(parentRelation);

					if (parentRow == null) {
						for (int i = 0; i < parentRelation.ParentColumns.Length; i++)
							parentItem.DataRow[parentRelation.ParentColumns[i].ColumnName] = m_DataRow[parentRelation.ChildColumns[i].ColumnName];

						SuppliersItem found = new SuppliersItem(parentItem);
						if (found.IsValid)
							parentItem = found;

						MergeHelper.Merge(parentItem, m_Collection.DataSet);

						for(int cc=0; cc < parentRelation.ChildColumns.Length; cc++) {

							DataColumn parentColumn = parentRelation.ParentColumns[cc];
							
							DataColumn childColumn = parentRelation.ChildColumns[cc];

							m_DataRow[childColumn] = parentItem.DataRow[parentColumn.ColumnName];
						}
					}
					else {
						parentItem.DataRow.Table.Rows.Remove(parentItem.DataRow);

						parentItem.DataRow = parentRow;
					}

					parentItem.Collection.DataSet = m_Collection.DataSet;

					if (m_ActiveParents.IndexOf(parentItem) < 0) m_ActiveParents.Add(parentItem);
				}

				return parentItem;
			}

			set {

				if (value != null) {

					SuppliersItem newValue = value;

					for (int i=0; i < m_ActiveParents.Count; i++)
						if (m_ActiveParents[i].GetType() == newValue.GetType()) {
							m_ActiveParents.RemoveAt(i);
							break;
						}

					newValue.ProductsCollection.Add(this);

					if (m_ActiveParents.IndexOf(newValue) < 0) m_ActiveParents.Add(newValue);
				}
				else {
					throw (new Exception("Can not assign SuppliersItem to null."));
				}
			}
		}

		/// <summary>
		/// Gets or sets a custom filter string that will be used on the next Select operation.
		/// </summary>
		public string Filter {
			get {
				return m_Collection.Filter;
			}
			set {
				m_Collection.Filter = value;
			}
		}
#endregion

#region [ Public Methods ]

        /// <summary>
		/// Checks if this item's ProductID is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool ProductIDIsNull() {

            return m_DataRow.IsNull("ProductID");
		}

        /// <summary>
		/// Checks if this item's ProductName is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool ProductNameIsNull() {

            return m_DataRow.IsNull("ProductName");
		}

        /// <summary>
		/// Checks if this item's SupplierID is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool SupplierIDIsNull() {

            return m_DataRow.IsNull("SupplierID");
		}

        /// <summary>
		/// Sets this item's SupplierID to null in the database.
		/// </summary>
		public void SupplierIDSetNull() {

            // This column has no SetNull counterpart for ProductID, ProductName or Discontinued,
            // because those columns disallow null.
            m_DataRow["SupplierID"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's CategoryID is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool CategoryIDIsNull() {

            return m_DataRow.IsNull("CategoryID");
		}

        /// <summary>
		/// Sets this item's CategoryID to null in the database.
		/// </summary>
		public void CategoryIDSetNull() {

            m_DataRow["CategoryID"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's QuantityPerUnit is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool QuantityPerUnitIsNull() {

            return m_DataRow.IsNull("QuantityPerUnit");
		}

        /// <summary>
		/// Sets this item's QuantityPerUnit to null in the database.
		/// </summary>
		public void QuantityPerUnitSetNull() {

            m_DataRow["QuantityPerUnit"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's UnitPrice is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool UnitPriceIsNull() {

            return m_DataRow.IsNull("UnitPrice");
		}

        /// <summary>
		/// Sets this item's UnitPrice to null in the database.
		/// </summary>
		public void UnitPriceSetNull() {

            m_DataRow["UnitPrice"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's UnitsInStock is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool UnitsInStockIsNull() {

            return m_DataRow.IsNull("UnitsInStock");
		}

        /// <summary>
		/// Sets this item's UnitsInStock to null in the database.
		/// </summary>
		public void UnitsInStockSetNull() {

            m_DataRow["UnitsInStock"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's UnitsOnOrder is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool UnitsOnOrderIsNull() {

            return m_DataRow.IsNull("UnitsOnOrder");
		}

        /// <summary>
		/// Sets this item's UnitsOnOrder to null in the database.
		/// </summary>
		public void UnitsOnOrderSetNull() {

            m_DataRow["UnitsOnOrder"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's ReorderLevel is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool ReorderLevelIsNull() {

            return m_DataRow.IsNull("ReorderLevel");
		}

        /// <summary>
		/// Sets this item's ReorderLevel to null in the database.
		/// </summary>
		public void ReorderLevelSetNull() {

            m_DataRow["ReorderLevel"] = DBNull.Value;
		}

        /// <summary>
		/// Checks if this item's Discontinued is null in the database.
		/// </summary>
        /// <returns>True if null; otherwise false.</returns>
		public bool DiscontinuedIsNull() {

            return m_DataRow.IsNull("Discontinued");
		}

		/// <summary>
		/// Inserts, modifies or deletes this item to match the associated rows in the database.
		/// </summary>
		/// <param name="cascade">Indicates if children should be added to SQL transaction.</param>
		public void Save(bool cascade) {
			
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Deletes the associated row from the database.
		/// </summary>
		/// <param name="cascade">Indicates if the delete should cascade to the children.</param>
		public void Delete(bool cascade) {

			// Save sends the delete. Clearing the row afterwards makes IsValid false, and every
			// column member throws from then on.
			m_DataRow.Delete();
            
			DataAccessHelper.Save(this, cascade);

			m_DataRow = null;
		}

		/// <summary>
		/// Select the corresponding row from the database that matches this item.
		/// </summary>
		public void Select() {

			// The whole collection, including its Filter, is the criteria. The check comes before
			// any change, so a failed lookup leaves this item as it was.
			ProductsItem tempItem = new ProductsItem(this);

			if (!tempItem.IsValid)
				throw (new Exception("A single " + this.GetType().Name +
					" was not found that matched the search criteria."));
			// Cached parents and children belong to the old row, so they are dropped before the
			// row is replaced.
			ActiveParents.Clear();
			ActiveCollections.Clear();

			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = MergeHelper.Merge(tempItem, m_Collection.DataSet);
		}

#endregion

#region [ Public Interface Properties ]

		IDataCollection IDataItem.Collection {
			get { return Collection; }
		}

		DataRow IDataItem.DataRow {
			get { return DataRow; }
			set { DataRow = value; }
		}

		ArrayList IDataItem.ActiveCollections {
			get { return ActiveCollections; }
		}

		ArrayList IDataItem.ActiveParents {
			get { return ActiveParents; }
		}
#endregion

#region [ Internal ]

		internal ProductsCollection Collection {
			get {

				return m_Collection;
			}
		}

		internal DataRow DataRow {
			get {

				return m_DataRow;
			}
			set {

				m_DataRow = value;
			}
		}

		internal ArrayList ActiveCollections {
			get {

				return m_ActiveCollections;
			}
		}

		internal ArrayList ActiveParents {
			get {

				return m_ActiveParents;
			}
		}

		internal int Index {
			get {
				// Returns -1 when the item is not in its collection.
				return m_Collection.IndexOf(this);
			}
		}

		internal DataSet GetDataSet() {

			// Clone copies only the schema and relations. The result holds this row and its order
			// details, but no category or supplier rows.
			DataSet ds = m_Collection.DataSet.Clone();

			ds.Tables["Products"].ImportRow(this.DataRow);

			DataRow[] relatedRows = null;

			relatedRows = this.DataRow.GetChildRows("ProductsProductIDOrderDetailsProductID");

			for(int i=0; i < relatedRows.Length; i++)
				ds.Tables["Order Details"].ImportRow(relatedRows[i]);

			return ds;
		}

#endregion

#region [ Private ]

		private void Init() {

			m_ActiveCollections = new ArrayList();

			m_ActiveParents = new ArrayList();

			// Adding straight to List skips ProductsCollection.Add, so no parent keys are copied,
			// no merge happens and ItemAdded is not raised.
			m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(IDataItem item) {

			// An item is registered only once, even if it is added again.
			if (item.ActiveParents.IndexOf(this) < 0) item.ActiveParents.Add(this);
		}
#endregion

	}
}
