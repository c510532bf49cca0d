using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;
using DIALOG.Framework.SQLServer;
using DIALOG.Framework;

namespace DIALOG
{
	public class EmployeeTerritoriesCollection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{
		DataSet IDataCollection.DataSet { get {return this.DataSet;} set {this.DataSet=value;} }
		DataTable IDataCollection.BaseTable { get {return this.BaseTable;} set {this.BaseTable=value;} }
		IList IDataCollection.Items {get {return this.Items;}}
		IDataItem IDataCollection.ParentItem { get {return this.ParentItem;} set {this.ParentItem=value;} }

		private DataSet m_DataSet = null;
		private DataTable m_BaseTable = null;
		private IDataItem m_ParentItem = null;
		private string m_Filter = null;

		public EmployeeTerritoriesCollection()
		{
			Init();
		}

		public EmployeeTerritoriesCollection(EmployeeTerritoriesCollection collection)
		{
			Init();
			if(collection != null)
			{
				QueryHelper helper = new QueryHelper(collection);
				string sql;
				if(collection.Filter == null)
					sql = helper.BuildAdHocSelect();
				else
					sql = helper.BuildAdHocSelectAll() + " " + collection.Filter;

				if(sql.Length > 0)
				{
					DataAccessHelper.SelectInto(sql,this.m_BaseTable);
					for(int x=0;x<this.BaseTable.Rows.Count;x++)
						this.Add(new EmployeeTerritoriesItem(this.m_BaseTable.Rows[x],this));
				}
			}
		}

		public string Filter
		{
			set {m_Filter = value;}
			get {return m_Filter;}
		}

		public EmployeeTerritoriesItem this[int index]
		{
			get {return (EmployeeTerritoriesItem)this.List[index];}
		}

		public int Add(EmployeeTerritoriesItem item)
		{
			int index = -1;
			if(!this.List.Contains(item))
			{
				for(int x=0;x<this.BaseTable.ParentRelations.Count;x++)
				{
					DataRelation relation = this.BaseTable.ParentRelations[x];
					DataTable parentTable = relation.ParentTable;
					if(parentTable.Rows.Count!=1)
						continue;
					for(int y=0;y<parentTable.Rows.Count;y++)
					{
						DataRow parentRow = parentTable.Rows[y];
						for(int z=0;z<relation.ParentColumns.Length;z++)
						{
							DataColumn parent = relation.ParentColumns[z];
							DataColumn child = relation.ChildColumns[z];
							item.DataRow[child.ColumnName] = parentRow[parent];
						}
					}
				}
				MergeHelper.Merge(item,this.m_DataSet);
				index = this.List.Add(item);
				this.ItemAdded(item);
			}
			else
				index = this.List.IndexOf(item);
			return index;
		}

		public bool Contains(EmployeeTerritoriesItem item)
		{
			return this.List.Contains(item);
		}

		public int IndexOf(EmployeeTerritoriesItem item)
		{
			return this.List.IndexOf(item);
		}

		public void Remove(EmployeeTerritoriesItem item)
		{
			this.List.Remove(item);
		}

		public EmployeeTerritoriesItem NewEmployeeTerritoriesItem()
		{
			EmployeeTerritoriesItem item = new EmployeeTerritoriesItem();
			this.Add(item);
			return item;
		}

		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this,cascade);
		}

		public void Delete(bool cascade)
		{
			for(int x=0;x<this.Count;x++)
			{
				IDataItem item = this[x];
				item.DataRow.Delete();
			}
			DataAccessHelper.Save(this,cascade);
		}

		public void Select()
		{
			QueryHelper helper = new QueryHelper(this);
			string sql;
			if(Filter == null)
				sql = helper.BuildAdHocSelect();
			else
				sql = helper.BuildAdHocSelectAll() + " " + Filter;

			this.Clear();
			if(sql.Length > 0)
			{
				DataAccessHelper.SelectInto(sql,this.m_BaseTable);
				for(int x=0;x<this.BaseTable.Rows.Count;x++)
					this.Add(new EmployeeTerritoriesItem(this.m_BaseTable.Rows[x],this));
			}
		}

		public void SelectAll()
		{
			QueryHelper helper = new QueryHelper(this);
			string sql;
			sql = helper.BuildAdHocSelectAll();

			int rowsBefore = this.m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(sql,this.m_BaseTable);
			for(int x=rowsBefore;x<this.m_BaseTable.Rows.Count;x++)
				this.Add(new EmployeeTerritoriesItem(this.m_BaseTable.Rows[x],this));
		}

		internal DataSet DataSet
		{
			get{return this.m_DataSet;}
			set{this.m_DataSet = value;}
		}

		internal DataTable BaseTable
		{
			get{return this.m_BaseTable;}
			set{this.m_BaseTable = value;}
		}

		internal IList Items
		{
			get{return this.List;}
		}

		internal IDataItem ParentItem
		{
			get{return this.m_ParentItem;}
			set{this.m_ParentItem = value;}
		}

		internal event ItemAddedDelegate ItemAdded;

		protected override void OnRemove(int index,object value)
		{
			IDataItem item = (IDataItem)value;
			if(item.DataRow != null)
				this.m_BaseTable.Rows.Remove(item.DataRow);
		}

		protected override void OnClear()
		{
			for(int x=0;x<this.Count;x++)
				if(this[x].DataRow != null)
					this.BaseTable.Rows.Remove(this[x].DataRow);
		}

		private void Init()
		{
			this.m_DataSet = new DataSet();

			this.m_DataSet.Tables.Add("EmployeeTerritories");
			this.m_BaseTable = this.m_DataSet.Tables["EmployeeTerritories"];
			ArrayList keyColumns = new ArrayList();
			
			DataColumn dc0 = new DataColumn();
			dc0.ColumnName = "EmployeeID";
			dc0.DataType = typeof(System.Int32);
			dc0.Unique = true;
			dc0.AllowDBNull = false;
			keyColumns.Add(dc0);
			this.m_DataSet.Tables["EmployeeTerritories"].Columns.Add(dc0);

			DataColumn dc1 = new DataColumn();
			dc1.ColumnName = "TerritoryID";
			dc1.DataType = typeof(System.String);
			dc1.Unique = true;
			dc1.AllowDBNull = false;
			keyColumns.Add(dc1);
			this.m_DataSet.Tables["EmployeeTerritories"].Columns.Add(dc1);
			
			DataColumn[] keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["EmployeeTerritories"].PrimaryKey = keys;
			
			this.m_DataSet.Tables.Add("Employees");
			keyColumns = new ArrayList();
			
			DataColumn dc3 = new DataColumn();
			dc3.ColumnName = "EmployeeID";
			dc3.DataType = typeof(System.Int32);
			dc3.AutoIncrement = true;
			dc3.AutoIncrementSeed = -1;
			dc3.AutoIncrementStep = -1;
			dc3.Unique = true;
			dc3.AllowDBNull = false;
			keyColumns.Add(dc3);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc3);

			DataColumn dc4 = new DataColumn();
			dc4.ColumnName = "LastName";
			dc4.DataType = typeof(System.String);
			dc4.AllowDBNull = false;
			this.m_DataSet.Tables["Employees"].Columns.Add(dc4);

			DataColumn dc5 = new DataColumn();
			dc5.ColumnName = "FirstName";
			dc5.DataType = typeof(System.String);
			dc5.AllowDBNull = false;
			this.m_DataSet.Tables["Employees"].Columns.Add(dc5);

			DataColumn dc6 = new DataColumn();
			dc6.ColumnName = "Title";
			dc6.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc6);

			DataColumn dc7 = new DataColumn();
			dc7.ColumnName = "TitleOfCourtesy";
			dc7.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc7);

			DataColumn dc8 = new DataColumn();
			dc8.ColumnName = "BirthDate";
			dc8.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc8);

			DataColumn dc9 = new DataColumn();
			dc9.ColumnName = "HireDate";
			dc9.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc9);

			DataColumn dc10 = new DataColumn();
			dc10.ColumnName = "Address";
			dc10.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc10);

			DataColumn dc11 = new DataColumn();
			dc11.ColumnName = "City";
			dc11.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc11);

			DataColumn dc12 = new DataColumn();
			dc12.ColumnName = "Region";
			dc12.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc12);

			DataColumn dc13 = new DataColumn();
			dc13.ColumnName = "PostalCode";
			dc13.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc13);

			DataColumn dc14 = new DataColumn();
			dc14.ColumnName = "Country";
			dc14.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc14);

			DataColumn dc15 = new DataColumn();
			dc15.ColumnName = "HomePhone";
			dc15.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc15);

			DataColumn dc16 = new DataColumn();
			dc16.ColumnName = "Extension";
			dc16.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc16);

			DataColumn dc17 = new DataColumn();
			dc17.ColumnName = "Photo";
			dc17.DataType = typeof(System.Byte[]);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc17);

			DataColumn dc18 = new DataColumn();
			dc18.ColumnName = "Notes";
			dc18.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc18);

			DataColumn dc19 = new DataColumn();
			dc19.ColumnName = "ReportsTo";
			dc19.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc19);

			DataColumn dc20 = new DataColumn();
			dc20.ColumnName = "PhotoPath";
			dc20.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(dc20);
			
			keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["Employees"].PrimaryKey = keys;
			
			this.m_DataSet.Tables.Add("Territories");
			keyColumns = new ArrayList();
			
			DataColumn dc22 = new DataColumn();
			dc22.ColumnName = "TerritoryID";
			dc22.DataType = typeof(System.String);
			dc22.Unique = true;
			dc22.AllowDBNull = false;
			keyColumns.Add(dc22);
			this.m_DataSet.Tables["Territories"].Columns.Add(dc22);

			DataColumn dc23 = new DataColumn();
			dc23.ColumnName = "TerritoryDescription";
			dc23.DataType = typeof(System.String);
			dc23.AllowDBNull = false;
			this.m_DataSet.Tables["Territories"].Columns.Add(dc23);

			DataColumn dc24 = new DataColumn();
			dc24.ColumnName = "RegionID";
			dc24.DataType = typeof(System.Int32);
			dc24.AllowDBNull = false;
			this.m_DataSet.Tables["Territories"].Columns.Add(dc24);
			
			keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["Territories"].PrimaryKey = keys;
			
			this.m_DataSet.Relations.Add(new DataRelation("EmployeesEmployeeIDEmployeeTerritoriesEmployeeID",this.m_DataSet.Tables["Employees"].Columns["EmployeeID"],this.m_DataSet.Tables["EmployeeTerritories"].Columns["EmployeeID"]));
			this.m_DataSet.Relations.Add(new DataRelation("TerritoriesTerritoryIDEmployeeTerritoriesTerritoryID",this.m_DataSet.Tables["Territories"].Columns["TerritoryID"],this.m_DataSet.Tables["EmployeeTerritories"].Columns["TerritoryID"]));
			m_DataSet.EnforceConstraints = false;
			this.ItemAdded += new ItemAddedDelegate(this.ItemAddedHandler);
		}

		private void ItemAddedHandler(IDataItem item)
		{
		}
	}
}
