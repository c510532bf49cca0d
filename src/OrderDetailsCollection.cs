namespace DIALOG
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Runtime.CompilerServices;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	public class OrderDetailsCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{

		public OrderDetailsCollection()
		{
			Init();
		}


		public OrderDetailsCollection ( OrderDetailsCollection collection )
		{
			Init();
			if (collection != null)
			{
				string sqlStatement;
				QueryHelper helper = new QueryHelper(collection);
				sqlStatement = (collection.Filter == null) ? helper.BuildAdHocSelect() : helper.BuildAdHocSelectAll() + " " + collection.Filter;
				if (sqlStatement.Length > 0)
				{
					DataAccessHelper.SelectInto(sqlStatement,this.m_BaseTable);
					for (int i = 0; i < BaseTable.Rows.Count; i++)
						this.Add(new OrderDetailsItem(this.m_BaseTable.Rows[i], this));
				}
			}
		}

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

		public OrderDetailsItem this[int index]
		{
			get
			{
				return (OrderDetailsItem) this.List[index];
			}
		}



		public int Add ( OrderDetailsItem item )
		{
			int result = -1;
			if (!this.List.Contains(item))
			{
				for (int i = 0; i < BaseTable.ParentRelations.Count; i++)
				{
					DataRelation rel = BaseTable.ParentRelations[i];
					DataTable parent = rel.ParentTable;
					if (parent.Rows.Count != 1)
						continue;
					for (int j = 0; j < parent.Rows.Count; j++)
					{
						DataRow parentRow = parent.Rows[j];
						for (int k = 0; k < rel.ParentColumns.Length; k++)
						{
							DataColumn parentCol = rel.ParentColumns[k];
							DataColumn childCol = rel.ChildColumns[k];
							item.DataRow[childCol.ColumnName] = parentRow[parentCol];
						}
					}
				}
				MergeHelper.Merge(item,this.m_DataSet);
				result = this.List.Add(item);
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

		public void Remove ( OrderDetailsItem item )
		{
			this.List.Remove(item);
		}

		public OrderDetailsItem NewOrderDetailsItem ()
		{
			OrderDetailsItem result = new OrderDetailsItem();
			this.Add(result);
			return result;
		}

		public void Save ( bool cascade )
		{
			DataAccessHelper.Save(this,cascade);
		}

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
			string q;
			QueryHelper h = new QueryHelper(this);
			q = (this.Filter == null) ? h.BuildAdHocSelect() : h.BuildAdHocSelectAll() + " " + this.Filter;
			Clear();
			if (q.Length > 0)
			{
				DataAccessHelper.SelectInto(q,this.m_BaseTable);
				for (int i = 0; i < BaseTable.Rows.Count; i++)
					Add(new OrderDetailsItem(this.m_BaseTable.Rows[i], this));
			}
		}

		public void SelectAll ()
		{
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(new QueryHelper(this).BuildAdHocSelectAll(),this.m_BaseTable);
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


		protected override void OnRemove ( int index, object value )
		{
			IDataItem item = ( IDataItem ) value;
			if (item.DataRow != null)
				this.m_BaseTable.Rows.Remove(item.DataRow);
		}

		protected override void OnClear ()
		{
			for (int i = 0; i < Count; i++)
				if (this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		}

		void Init ()
		{
			this.m_DataSet = new DataSet();
			this.m_DataSet.Tables.Add("Order Details");
			this.m_BaseTable = this.m_DataSet.Tables["Order Details"];
			ArrayList primaryKeys = new ArrayList();
			DataColumn [] cols;
			DataColumn tableColumnMemo = new DataColumn();
			tableColumnMemo.ColumnName = "OrderID";
			tableColumnMemo.DataType = typeof(System.Int32);
			tableColumnMemo.Unique = true;
			tableColumnMemo.AllowDBNull = false;
			primaryKeys.Add(tableColumnMemo);
			this.m_DataSet.Tables["Order Details"].Columns.Add(tableColumnMemo);
			DataColumn tableColumnMemo0 = new DataColumn();
			tableColumnMemo0.ColumnName = "ProductID";
			tableColumnMemo0.DataType = typeof(System.Int32);
			tableColumnMemo0.Unique = true;
			tableColumnMemo0.AllowDBNull = false;
			primaryKeys.Add(tableColumnMemo0);
			this.m_DataSet.Tables["Order Details"].Columns.Add(tableColumnMemo0);
			DataColumn tableColumnMemo1 = new DataColumn();
			tableColumnMemo1.ColumnName = "UnitPrice";
			tableColumnMemo1.DataType = typeof(System.Decimal);
			tableColumnMemo1.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(tableColumnMemo1);
			DataColumn tableColumnMemo2 = new DataColumn();
			tableColumnMemo2.ColumnName = "Quantity";
			tableColumnMemo2.DataType = typeof(System.Int16);
			tableColumnMemo2.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(tableColumnMemo2);
			DataColumn tableColumnMemo3 = new DataColumn();
			tableColumnMemo3.ColumnName = "Discount";
			tableColumnMemo3.DataType = typeof(System.Single);
			tableColumnMemo3.AllowDBNull = false;
			this.m_DataSet.Tables["Order Details"].Columns.Add(tableColumnMemo3);
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Order Details"].PrimaryKey = cols;
			this.m_DataSet.Tables.Add("Orders");
			primaryKeys = new ArrayList();
			DataColumn tableColumnMemo4 = new DataColumn();
			tableColumnMemo4.ColumnName = "OrderID";
			tableColumnMemo4.DataType = typeof(System.Int32);
			tableColumnMemo4.AutoIncrement = true;
			tableColumnMemo4.AutoIncrementSeed = -1;
			tableColumnMemo4.AutoIncrementStep = -1;
			tableColumnMemo4.Unique = true;
			tableColumnMemo4.AllowDBNull = false;
			primaryKeys.Add(tableColumnMemo4);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo4);
			DataColumn tableColumnMemo5 = new DataColumn();
			tableColumnMemo5.ColumnName = "CustomerID";
			tableColumnMemo5.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo5);
			DataColumn tableColumnMemo6 = new DataColumn();
			tableColumnMemo6.ColumnName = "EmployeeID";
			tableColumnMemo6.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo6);
			DataColumn tableColumnMemo7 = new DataColumn();
			tableColumnMemo7.ColumnName = "OrderDate";
			tableColumnMemo7.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo7);
			DataColumn tableColumnMemo8 = new DataColumn();
			tableColumnMemo8.ColumnName = "RequiredDate";
			tableColumnMemo8.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo8);
			DataColumn tableColumnMemo9 = new DataColumn();
			tableColumnMemo9.ColumnName = "ShippedDate";
			tableColumnMemo9.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo9);
			DataColumn tableColumnMemo10 = new DataColumn();
			tableColumnMemo10.ColumnName = "ShipVia";
			tableColumnMemo10.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo10);
			DataColumn tableColumnMemo11 = new DataColumn();
			tableColumnMemo11.ColumnName = "Freight";
			tableColumnMemo11.DataType = typeof(System.Decimal);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo11);
			DataColumn tableColumnMemo12 = new DataColumn();
			tableColumnMemo12.ColumnName = "ShipName";
			tableColumnMemo12.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo12);
			DataColumn tableColumnMemo13 = new DataColumn();
			tableColumnMemo13.ColumnName = "ShipAddress";
			tableColumnMemo13.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo13);
			DataColumn tableColumnMemo14 = new DataColumn();
			tableColumnMemo14.ColumnName = "ShipCity";
			tableColumnMemo14.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo14);
			DataColumn tableColumnMemo15 = new DataColumn();
			tableColumnMemo15.ColumnName = "ShipRegion";
			tableColumnMemo15.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo15);
			DataColumn tableColumnMemo16 = new DataColumn();
			tableColumnMemo16.ColumnName = "ShipPostalCode";
			tableColumnMemo16.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo16);
			DataColumn tableColumnMemo17 = new DataColumn();
			tableColumnMemo17.ColumnName = "ShipCountry";
			tableColumnMemo17.DataType = typeof(System.String);
			this.m_DataSet.Tables["Orders"].Columns.Add(tableColumnMemo17);
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Orders"].PrimaryKey = cols;
			this.m_DataSet.Tables.Add("Products");
			primaryKeys = new ArrayList();
			DataColumn tableColumnMemo18 = new DataColumn();
			tableColumnMemo18.ColumnName = "ProductID";
			tableColumnMemo18.DataType = typeof(System.Int32);
			tableColumnMemo18.AutoIncrement = true;
			tableColumnMemo18.AutoIncrementSeed = -1;
			tableColumnMemo18.AutoIncrementStep = -1;
			tableColumnMemo18.Unique = true;
			tableColumnMemo18.AllowDBNull = false;
			primaryKeys.Add(tableColumnMemo18);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo18);
			DataColumn tableColumnMemo19 = new DataColumn();
			tableColumnMemo19.ColumnName = "ProductName";
			tableColumnMemo19.DataType = typeof(System.String);
			tableColumnMemo19.AllowDBNull = false;
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo19);
			DataColumn tableColumnMemo20 = new DataColumn();
			tableColumnMemo20.ColumnName = "SupplierID";
			tableColumnMemo20.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo20);
			DataColumn tableColumnMemo21 = new DataColumn();
			tableColumnMemo21.ColumnName = "CategoryID";
			tableColumnMemo21.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo21);
			DataColumn tableColumnMemo22 = new DataColumn();
			tableColumnMemo22.ColumnName = "QuantityPerUnit";
			tableColumnMemo22.DataType = typeof(System.String);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo22);
			DataColumn tableColumnMemo23 = new DataColumn();
			tableColumnMemo23.ColumnName = "UnitPrice";
			tableColumnMemo23.DataType = typeof(System.Decimal);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo23);
			DataColumn tableColumnMemo24 = new DataColumn();
			tableColumnMemo24.ColumnName = "UnitsInStock";
			tableColumnMemo24.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo24);
			DataColumn tableColumnMemo25 = new DataColumn();
			tableColumnMemo25.ColumnName = "UnitsOnOrder";
			tableColumnMemo25.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo25);
			DataColumn tableColumnMemo26 = new DataColumn();
			tableColumnMemo26.ColumnName = "ReorderLevel";
			tableColumnMemo26.DataType = typeof(System.Int16);
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo26);
			DataColumn tableColumnMemo27 = new DataColumn();
			tableColumnMemo27.ColumnName = "Discontinued";
			tableColumnMemo27.DataType = typeof(System.Boolean);
			tableColumnMemo27.AllowDBNull = false;
			this.m_DataSet.Tables["Products"].Columns.Add(tableColumnMemo27);
			cols = new DataColumn[primaryKeys.Count];
			primaryKeys.CopyTo(cols);
			this.m_DataSet.Tables["Products"].PrimaryKey = cols;
			this.m_DataSet.Relations.Add(new DataRelation("OrdersOrderIDOrderDetailsOrderID",m_DataSet.Tables["Orders"].Columns["OrderID"],m_DataSet.Tables["Order Details"].Columns["OrderID"]));
			this.m_DataSet.Relations.Add(new DataRelation("ProductsProductIDOrderDetailsProductID",m_DataSet.Tables["Products"].Columns["ProductID"],m_DataSet.Tables["Order Details"].Columns["ProductID"]));
			this.m_DataSet.EnforceConstraints = false;
			this.ItemAdded+=new ItemAddedDelegate(ItemAddedHandler);
		}

		void ItemAddedHandler ( IDataItem item )
		{
		}

		DataSet m_DataSet;
		DataTable m_BaseTable;
		IDataItem m_ParentItem;
		string m_Filter;
}
}
