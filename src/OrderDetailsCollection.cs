/*
 * Keeps a typed list of order-detail items backed by a private DataSet that holds an "Order
 * Details" table plus "Orders" and "Products" parent tables linked to it by two relations. Loading
 * runs an ad hoc SELECT built by QueryHelper, with the Filter text appended when set, into the
 * base table and wraps each row in an OrderDetailsItem. Add copies parent key values into the new
 * row, merges it into the DataSet, appends it and raises ItemAdded. Removing or clearing items
 * also removes their rows from the base table, while Save and Delete hand the whole collection to
 * DataAccessHelper. Init must run first, because every member relies on the DataSet and base table
 * it creates.
 */
namespace DIALOG
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Runtime.CompilerServices;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	/// <summary>
	/// Implements IDataCollection explicitly, and each interface member forwards to an internal
	/// property of the same name, so framework helpers and this class read and write the same
	/// fields.
	/// </summary>
	public class OrderDetailsCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{

		public OrderDetailsCollection()
		{
			Init();
		}


		/// <summary>
		/// Does not copy the other collection's items or Filter; it runs a fresh query built from
		/// that collection's settings and fills this collection's own tables from the result.
		/// </summary>
		public OrderDetailsCollection ( OrderDetailsCollection collection )
		{
			Init();
			if (collection != null)
			{
				string sqlStatement;
				QueryHelper helper = new QueryHelper(collection);
				// A null Filter selects with BuildAdHocSelect; otherwise the filter text is
				// appended verbatim after a single space to the select-all statement.
				sqlStatement = (collection.Filter == null) ? helper.BuildAdHocSelect() : helper.BuildAdHocSelectAll() + " " + collection.Filter;
				// An empty statement skips the query and leaves the collection empty.
				if (sqlStatement.Length > 0)
				{
					DataAccessHelper.SelectInto(sqlStatement,this.m_BaseTable);
					for (int i = 0; i < BaseTable.Rows.Count; i++)
						this.Add(new OrderDetailsItem(this.m_BaseTable.Rows[i], this));
				}
			}
		}

		/// <summary>
		/// Null by default. Null means Select uses BuildAdHocSelect; any other value is appended
		/// as-is after the select-all statement.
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
		/// Read-only and cast from the untyped inner list; an index outside 0 to Count-1 throws.
		/// </summary>
		public OrderDetailsItem this[int index]
		{
			get
			{
				return (OrderDetailsItem) this.List[index];
			}
		}



		/// <summary>
		/// Returns the item's index. Duplicates are found with List.Contains, and for them the
		/// existing index comes back with no merge and no ItemAdded event.
		/// </summary>
		public int Add ( OrderDetailsItem item )
		{
			int result = -1;
			if (!this.List.Contains(item))
			{
				// Walks the base table's parent relations; Init creates two of them, to Orders and
				// to Products.
				for (int i = 0; i < BaseTable.ParentRelations.Count; i++)
				{
					DataRelation rel = BaseTable.ParentRelations[i];
					DataTable parent = rel.ParentTable;
					// Keys are copied only when the parent table holds exactly one row. With one
					// Orders row, every added detail takes its OrderID; with zero or several rows,
					// that relation is skipped.
					if (parent.Rows.Count != 1)
						continue;
					for (int j = 0; j < parent.Rows.Count; j++)
					{
						DataRow parentRow = parent.Rows[j];
						for (int k = 0; k < rel.ParentColumns.Length; k++)
						{
							DataColumn parentCol = rel.ParentColumns[k];
							DataColumn childCol = rel.ChildColumns[k];
							// Overwrites the item's foreign key columns, so any value set on them
							// beforehand is replaced.
							item.DataRow[childCol.ColumnName] = parentRow[parentCol];
						}
					}
				}
				// Merged into the DataSet before joining the list, so the row is in the tables by
				// the time ItemAdded fires.
				MergeHelper.Merge(item,this.m_DataSet);
				result = this.List.Add(item);
				// Init subscribes an empty handler, so the event has at least one subscriber here
				// unless that handler is removed.
				ItemAdded(item);
			}
			else
				result = this.List.IndexOf(item);
			return result;
		}

		public bool Contains ( OrderDetailsItem item )
		{
			return this.List.Contains(item);
		}


		public int IndexOf ( OrderDetailsItem item )
		{
			return this.List.IndexOf(item);
		}

		/// <summary>
		/// Goes through CollectionBase, which calls OnRemove, so the item's row is removed from the
		/// base table outright rather than marked Deleted as Delete does.
		/// </summary>
		public void Remove ( OrderDetailsItem item )
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// The new item is passed through Add, so it receives parent keys under the same single-row
		/// rule and is merged into the DataSet.
		/// </summary>
		public OrderDetailsItem NewOrderDetailsItem ()
		{
			OrderDetailsItem result = new OrderDetailsItem();
			this.Add(result);
			return result;
		}

		/// <summary>
		/// The cascade flag is passed straight to DataAccessHelper.Save.
		/// </summary>
		public void Save ( bool cascade )
		{
			DataAccessHelper.Save(this,cascade);
		}

		/// <summary>
		/// Marks each item's row Deleted without taking items out of the list, then saves so
		/// DataAccessHelper can act on the deleted rows.
		/// </summary>
		public void Delete ( bool cascade )
		{
			for (int i = 0; i < this.Count; i++)
			{
				IDataItem item = this[i];
				item.DataRow.Delete();
			}
			DataAccessHelper.Save(this,cascade);
		}

		public void Select ()
		{
			string sqlStatement;
			QueryHelper helper = new QueryHelper(this);
			// Built before Clear runs, with the same Filter rule as the copy constructor.
			sqlStatement = (this.Filter == null) ? helper.BuildAdHocSelect() : helper.BuildAdHocSelectAll() + " " + this.Filter;
			// Clear calls OnClear first, which removes every item's row from the base table before
			// the list is emptied, so reloaded rows do not sit beside stale ones.
			Clear();
			// An empty statement leaves the collection cleared.
			if (sqlStatement.Length > 0)
			{
				DataAccessHelper.SelectInto(sqlStatement,this.m_BaseTable);
				for (int i = 0; i < BaseTable.Rows.Count; i++)
					Add(new OrderDetailsItem(this.m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>
		/// Neither clears nor uses Filter, and appends to what is already loaded.
		/// </summary>
		public void SelectAll ()
		{
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(new QueryHelper(this).BuildAdHocSelectAll(),this.m_BaseTable);
			// Only rows at indexes from the old count onward are wrapped. With 3 rows before and 8
			// after the query, rows 3 to 7 become new items.
			for (int i = rowsBefore; i < m_BaseTable.Rows.Count; i++)
				Add(new OrderDetailsItem(this.m_BaseTable.Rows[i], this));
		}


		DataSet IDataCollection.DataSet
		{
			set
			{
				DataSet = value;
			}
			get
			{
				return DataSet;
			}
		}

		internal DataSet	DataSet
		{
			set
			{
				this.m_DataSet = value;
			}
			get
			{
				return this.m_DataSet;
			}
		}

		DataTable IDataCollection.BaseTable
		{
			set
			{
				BaseTable = value;
			}
			get
			{
				return BaseTable;
			}
		}

		internal DataTable	BaseTable
		{
			set
			{
				this.m_BaseTable = value;
			}
			get
			{
				return this.m_BaseTable;
			}
		}

		/// <summary>
		/// Hands out the CollectionBase inner list itself, so changes made through it still run the
		/// OnRemove and OnClear hooks.
		/// </summary>
		IList IDataCollection.Items
		{
			get
			{
				return Items;
			}
		}

		internal IList	Items
		{
			get
			{
				return this.List;
			}
		}

		IDataItem IDataCollection.ParentItem
		{
			set
			{
				ParentItem = value;
			}
			get
			{
				return ParentItem;
			}
		}

		internal IDataItem	ParentItem
		{
			set
			{
				this.m_ParentItem = value;
			}
			get
			{
				return this.m_ParentItem;
			}
		}

		internal event ItemAddedDelegate	ItemAdded;


		/// <summary>
		/// CollectionBase calls this before the item leaves the inner list. Items whose DataRow is
		/// null are skipped.
		/// </summary>
		protected override void OnRemove ( int index, object value )
		{
			IDataItem item = ( IDataItem ) value;
			if (item.DataRow != null)
				this.m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>
		/// Runs before the inner list is emptied, so this[i] is still valid while each row is
		/// removed.
		/// </summary>
		protected override void OnClear ()
		{
			for (int i = 0; i < Count; i++)
				if (this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		}

		/// <summary>
		/// Builds the schema locally with no database call. Table and column names must match what
		/// QueryHelper and DataAccessHelper work against.
		/// </summary>
		void Init ()
		{
			this.m_DataSet = new DataSet();
			this.m_DataSet.Tables.Add("Order Details");
			this.m_BaseTable = this.m_DataSet.Tables["Order Details"];
			ArrayList primaryKeys = new ArrayList();
			DataColumn [] cols;
			DataColumn OrderIDColumn = new DataColumn();
			OrderIDColumn.ColumnName = "OrderID";
			OrderIDColumn.DataType = typeof(System.Int32);
			// Each key column is also Unique on its own, in addition to the two-column primary key
			// set below.
			OrderIDColumn.Unique = true;
			OrderIDColumn.AllowDBNull = false;
			primaryKeys.Add(OrderIDColumn);
			this.m_DataSet.Tables["Order Details"].Columns.Add(OrderIDColumn);
			DataColumn ProductIDColumn = new DataColumn();
			ProductIDColumn.ColumnName = "ProductID";
			ProductIDColumn.DataType = typeof(System.Int32);
			ProductIDColumn.Unique = true;
			ProductIDColumn.AllowDBNull = false;
			primaryKeys.Add(ProductIDColumn);
			this.m_DataSet.Tables["Order Details"].Columns.Add(ProductIDColumn);
			DataColumn UnitPriceColumn = new DataColumn();
			UnitPriceColumn.ColumnName = "UnitPrice";
			UnitPriceColumn.DataType = typeof(System.Decimal);
			UnitPriceColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(UnitPriceColumn);
			DataColumn QuantityColumn = new DataColumn();
			QuantityColumn.ColumnName = "Quantity";
			QuantityColumn.DataType = typeof(System.Int16);
			QuantityColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(QuantityColumn);
			DataColumn DiscountColumn = new DataColumn();
			DiscountColumn.ColumnName = "Discount";
			DiscountColumn.DataType = typeof(System.Single);
			DiscountColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(DiscountColumn);
			// The Order Details primary key is the pair OrderID and ProductID.
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Order Details"].PrimaryKey = cols;
			this.m_DataSet.Tables.Add("Orders");
			primaryKeys = new ArrayList();
			DataColumn OrdersOrderIDColumn = new DataColumn();
			OrdersOrderIDColumn.ColumnName = "OrderID";
			OrdersOrderIDColumn.DataType = typeof(System.Int32);
			// Seed -1 and step -1 give locally created Orders rows the keys -1, -2, -3 and so on,
			// apart from positive values loaded from the database.
			OrdersOrderIDColumn.AutoIncrement = true;
			OrdersOrderIDColumn.AutoIncrementSeed = -1;
			OrdersOrderIDColumn.AutoIncrementStep = -1;
			OrdersOrderIDColumn.Unique = true;
			OrdersOrderIDColumn.AllowDBNull = false;
			primaryKeys.Add(OrdersOrderIDColumn);
			this.m_DataSet.Tables["Orders"].Columns.Add(OrdersOrderIDColumn);
			DataColumn CustomerIDColumn = new DataColumn();
			CustomerIDColumn.ColumnName = "CustomerID";
			CustomerIDColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(CustomerIDColumn);
			DataColumn EmployeeIDColumn = new DataColumn();
			EmployeeIDColumn.ColumnName = "EmployeeID";
			EmployeeIDColumn.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Orders"].Columns.Add(EmployeeIDColumn);
			DataColumn OrderDateColumn = new DataColumn();
			OrderDateColumn.ColumnName = "OrderDate";
			OrderDateColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(OrderDateColumn);
			DataColumn RequiredDateColumn = new DataColumn();
			RequiredDateColumn.ColumnName = "RequiredDate";
			RequiredDateColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(RequiredDateColumn);
			DataColumn ShippedDateColumn = new DataColumn();
			ShippedDateColumn.ColumnName = "ShippedDate";
			ShippedDateColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShippedDateColumn);
			DataColumn ShipViaColumn = new DataColumn();
			ShipViaColumn.ColumnName = "ShipVia";
			ShipViaColumn.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipViaColumn);
			DataColumn FreightColumn = new DataColumn();
			FreightColumn.ColumnName = "Freight";
			FreightColumn.DataType = typeof(System.Decimal);
			this.m_DataSet.Tables["Orders"].Columns.Add(FreightColumn);
			DataColumn ShipNameColumn = new DataColumn();
			ShipNameColumn.ColumnName = "ShipName";
			ShipNameColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipNameColumn);
			DataColumn ShipAddressColumn = new DataColumn();
			ShipAddressColumn.ColumnName = "ShipAddress";
			ShipAddressColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipAddressColumn);
			DataColumn ShipCityColumn = new DataColumn();
			ShipCityColumn.ColumnName = "ShipCity";
			ShipCityColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipCityColumn);
			DataColumn ShipRegionColumn = new DataColumn();
			ShipRegionColumn.ColumnName = "ShipRegion";
			ShipRegionColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipRegionColumn);
			DataColumn ShipPostalCodeColumn = new DataColumn();
			ShipPostalCodeColumn.ColumnName = "ShipPostalCode";
			ShipPostalCodeColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipPostalCodeColumn);
			DataColumn ShipCountryColumn = new DataColumn();
			ShipCountryColumn.ColumnName = "ShipCountry";
			ShipCountryColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(ShipCountryColumn);
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Orders"].PrimaryKey = cols;
			this.m_DataSet.Tables.Add("Products");
			primaryKeys = new ArrayList();
			DataColumn ProductsProductIDColumn = new DataColumn();
			ProductsProductIDColumn.ColumnName = "ProductID";
			ProductsProductIDColumn.DataType = typeof(System.Int32);
			ProductsProductIDColumn.AutoIncrement = true;
			ProductsProductIDColumn.AutoIncrementSeed = -1;
			ProductsProductIDColumn.AutoIncrementStep = -1;
			ProductsProductIDColumn.Unique = true;
			ProductsProductIDColumn.AllowDBNull = false;
			primaryKeys.Add(ProductsProductIDColumn);
			this.m_DataSet.Tables["Products"].Columns.Add(ProductsProductIDColumn);
			DataColumn ProductNameColumn = new DataColumn();
			ProductNameColumn.ColumnName = "ProductName";
			ProductNameColumn.DataType = typeof(System.String);
			ProductNameColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Products"].Columns.Add(ProductNameColumn);
			DataColumn SupplierIDColumn = new DataColumn();
			SupplierIDColumn.ColumnName = "SupplierID";
			SupplierIDColumn.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Products"].Columns.Add(SupplierIDColumn);
			DataColumn CategoryIDColumn = new DataColumn();
			CategoryIDColumn.ColumnName = "CategoryID";
			CategoryIDColumn.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Products"].Columns.Add(CategoryIDColumn);
			DataColumn QuantityPerUnitColumn = new DataColumn();
			QuantityPerUnitColumn.ColumnName = "QuantityPerUnit";
			QuantityPerUnitColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Products"].Columns.Add(QuantityPerUnitColumn);
			DataColumn ProductsUnitPriceColumn = new DataColumn();
			ProductsUnitPriceColumn.ColumnName = "UnitPrice";
			ProductsUnitPriceColumn.DataType = typeof(System.Decimal);
			this.m_DataSet.Tables["Products"].Columns.Add(ProductsUnitPriceColumn);
			DataColumn UnitsInStockColumn = new DataColumn();
			UnitsInStockColumn.ColumnName = "UnitsInStock";
			UnitsInStockColumn.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(UnitsInStockColumn);
			DataColumn UnitsOnOrderColumn = new DataColumn();
			UnitsOnOrderColumn.ColumnName = "UnitsOnOrder";
			UnitsOnOrderColumn.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(UnitsOnOrderColumn);
			DataColumn ReorderLevelColumn = new DataColumn();
			ReorderLevelColumn.ColumnName = "ReorderLevel";
			ReorderLevelColumn.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(ReorderLevelColumn);
			DataColumn DiscontinuedColumn = new DataColumn();
			DiscontinuedColumn.ColumnName = "Discontinued";
			DiscontinuedColumn.DataType = typeof(System.Boolean);
			DiscontinuedColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Products"].Columns.Add(DiscontinuedColumn);
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Products"].PrimaryKey = cols;
			// Orders.OrderID and Products.ProductID become parents of the matching Order Details
			// columns; these are the relations Add walks to fill foreign keys.
			this.m_DataSet.Relations.Add(new DataRelation("OrdersOrderIDOrderDetailsOrderID",m_DataSet.Tables["Orders"].Columns["OrderID"],m_DataSet.Tables["Order Details"].Columns["OrderID"]));
			this.m_DataSet.Relations.Add(new DataRelation("ProductsProductIDOrderDetailsProductID",m_DataSet.Tables["Products"].Columns["ProductID"],m_DataSet.Tables["Order Details"].Columns["ProductID"]));
			// With constraints off, detail rows are accepted without matching parent rows, and the
			// Unique and key settings above are not checked.
			this.m_DataSet.EnforceConstraints = false;
			// Keeps ItemAdded non-null so Add can raise it without a null check.
			this.ItemAdded+=new ItemAddedDelegate(ItemAddedHandler);
		}

		/// <summary>
		/// Does nothing; it exists only so the event has a subscriber.
		/// </summary>
		void ItemAddedHandler ( IDataItem item )
		{
		}

		/// <summary>
		/// Owns all three tables; the constructors replace it through Init, and the DataSet setter
		/// can swap it.
		/// </summary>
		DataSet m_DataSet;
		/// <summary>
		/// The "Order Details" table inside m_DataSet; the items wrap its rows.
		/// </summary>
		DataTable m_BaseTable;
		/// <summary>
		/// Only stored and returned here through ParentItem.
		/// </summary>
		IDataItem m_ParentItem;
		/// <summary>
		/// Starts as null, which selects the plain ad hoc query.
		/// </summary>
		string m_Filter;
}
}
