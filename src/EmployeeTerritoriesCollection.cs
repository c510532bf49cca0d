/*
 * Wraps the EmployeeTerritories rows of a private DataSet as a typed list of
 * EmployeeTerritoriesItem objects and loads, saves and deletes them through the framework helpers.
 * Init builds that set with the base table, the Employees and Territories parent tables and a
 * relation from each parent to the base table. The constructors, Select and SelectAll fill the
 * base table from a query built by QueryHelper and wrap each row as an item. The list and the
 * table are kept in step: removing or clearing items also takes their rows out of the table. Add
 * copies keys from any parent table holding exactly one row into a new item, merges it into the
 * set and raises ItemAdded.
 */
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
		/// <summary>
		/// These explicit interface members forward to the internal properties below, so code
		/// holding the collection as IDataCollection reads and replaces the same set, table, list
		/// and parent.
		/// </summary>
		DataSet IDataCollection.DataSet { get {return this.DataSet;} set {this.DataSet=value;} }
		DataTable IDataCollection.BaseTable { get {return this.BaseTable;} set {this.BaseTable=value;} }
		IList IDataCollection.Items {get {return this.Items;}}
		IDataItem IDataCollection.ParentItem { get {return this.ParentItem;} set {this.ParentItem=value;} }

		/// <summary>
		/// Init builds a fresh set for each collection. The base table and both parent tables live
		/// in this one set, which Add also hands to MergeHelper.
		/// </summary>
		private DataSet m_DataSet = null;
		private DataTable m_BaseTable = null;
		private IDataItem m_ParentItem = null;
		/// <summary>
		/// Null selects the query-by-example path in Select and the copy constructor. Any other
		/// value switches to the full select followed by one space and this text.
		/// </summary>
		private string m_Filter = null;

		public EmployeeTerritoriesCollection()
		{
			Init();
		}

		/// <summary>
		/// Loads the rows that match the given collection's query into this new, separate set. The
		/// item's copy constructor relies on this and treats exactly one result as a match. A null
		/// argument leaves the collection empty.
		/// </summary>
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

				// When the query builder returns an empty string, nothing is fetched and the
				// collection stays empty.
				if(sql.Length > 0)
				{
					DataAccessHelper.SelectInto(sql,this.m_BaseTable);
					// Each item built from a row adds itself to Items in its own Init. Add
					// therefore finds it already listed and only returns its index, without
					// copying parent keys, merging or raising ItemAdded.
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

		/// <summary>
		/// Returns the item's position in the list. An item that is already listed is left
		/// unchanged and its existing index is returned.
		/// </summary>
		public int Add(EmployeeTerritoriesItem item)
		{
			int index = -1;
			if(!this.List.Contains(item))
			{
				for(int x=0;x<this.BaseTable.ParentRelations.Count;x++)
				{
					DataRelation relation = this.BaseTable.ParentRelations[x];
					DataTable parentTable = relation.ParentTable;
					// Keys are copied only from a parent table that holds exactly one row, so the
					// inner loop runs once. When there are two or more candidate parents, no key
					// is chosen. Example: if Employees holds one row with EmployeeID 5, the new
					// item's EmployeeID becomes 5.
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
				// The item is merged into this collection's set before it is listed and before
				// ItemAdded is raised.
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

		/// <summary>
		/// The new item is first built with a collection of its own. It is then passed through Add,
		/// so it picks up this set's single-parent keys and is merged in.
		/// </summary>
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

		/// <summary>
		/// Marks every listed item's row deleted, then saves the whole collection in a single call.
		/// The items stay in the list afterwards.
		/// </summary>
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

			// Clearing runs OnClear, which removes the listed items' rows from the base table
			// before the query refills it.
			this.Clear();
			if(sql.Length > 0)
			{
				DataAccessHelper.SelectInto(sql,this.m_BaseTable);
				for(int x=0;x<this.BaseTable.Rows.Count;x++)
					this.Add(new EmployeeTerritoriesItem(this.m_BaseTable.Rows[x],this));
			}
		}

		/// <summary>
		/// Unlike Select, this does not clear the list first. Only rows at or past the earlier row
		/// count are wrapped, so rows loaded before the call keep their existing items. Example: if
		/// the table grows from 3 to 8 rows, indexes 3 to 7 become new items.
		/// </summary>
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

		/// <summary>
		/// Add raises this directly, after the item is merged and listed.
		/// </summary>
		internal event ItemAddedDelegate ItemAdded;

		/// <summary>
		/// Runs before the list drops the item and takes the item's row out of the base table, so
		/// the table and the list stay matched. Items without a row are skipped.
		/// </summary>
		protected override void OnRemove(int index,object value)
		{
			IDataItem item = (IDataItem)value;
			if(item.DataRow != null)
				this.m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>
		/// Runs before the list is emptied, while items can still be read by index. Rows in the
		/// table that no item wraps are left in place.
		/// </summary>
		protected override void OnClear()
		{
			for(int x=0;x<this.Count;x++)
				if(this[x].DataRow != null)
					this.BaseTable.Rows.Remove(this[x].DataRow);
		}

		/// <summary>
		/// Builds the schema by hand: a base table keyed on both EmployeeID and TerritoryID, plus
		/// the Employees and Territories parent tables, each with its own primary key.
		/// </summary>
		private void Init()
		{
			this.m_DataSet = new DataSet();

			this.m_DataSet.Tables.Add("EmployeeTerritories");
			this.m_BaseTable = this.m_DataSet.Tables["EmployeeTerritories"];
			ArrayList keyColumns = new ArrayList();
			
			DataColumn EmployeeIDColumn = new DataColumn();
			EmployeeIDColumn.ColumnName = "EmployeeID";
			EmployeeIDColumn.DataType = typeof(System.Int32);
			EmployeeIDColumn.Unique = true;
			EmployeeIDColumn.AllowDBNull = false;
			keyColumns.Add(EmployeeIDColumn);
			this.m_DataSet.Tables["EmployeeTerritories"].Columns.Add(EmployeeIDColumn);

			DataColumn TerritoryIDColumn = new DataColumn();
			TerritoryIDColumn.ColumnName = "TerritoryID";
			TerritoryIDColumn.DataType = typeof(System.String);
			TerritoryIDColumn.Unique = true;
			TerritoryIDColumn.AllowDBNull = false;
			keyColumns.Add(TerritoryIDColumn);
			this.m_DataSet.Tables["EmployeeTerritories"].Columns.Add(TerritoryIDColumn);
			
			DataColumn[] keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["EmployeeTerritories"].PrimaryKey = keys;
			
			this.m_DataSet.Tables.Add("Employees");
			keyColumns = new ArrayList();
			
			DataColumn EmployeesEmployeeIDColumn = new DataColumn();
			EmployeesEmployeeIDColumn.ColumnName = "EmployeeID";
			EmployeesEmployeeIDColumn.DataType = typeof(System.Int32);
			// New Employees rows get the keys -1, -2, -3 and so on, counting down from the seed.
			EmployeesEmployeeIDColumn.AutoIncrement = true;
			EmployeesEmployeeIDColumn.AutoIncrementSeed = -1;
			EmployeesEmployeeIDColumn.AutoIncrementStep = -1;
			EmployeesEmployeeIDColumn.Unique = true;
			EmployeesEmployeeIDColumn.AllowDBNull = false;
			keyColumns.Add(EmployeesEmployeeIDColumn);
			this.m_DataSet.Tables["Employees"].Columns.Add(EmployeesEmployeeIDColumn);

			DataColumn LastNameColumn = new DataColumn();
			LastNameColumn.ColumnName = "LastName";
			LastNameColumn.DataType = typeof(System.String);
			LastNameColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Employees"].Columns.Add(LastNameColumn);

			DataColumn FirstNameColumn = new DataColumn();
			FirstNameColumn.ColumnName = "FirstName";
			FirstNameColumn.DataType = typeof(System.String);
			FirstNameColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Employees"].Columns.Add(FirstNameColumn);

			DataColumn TitleColumn = new DataColumn();
			TitleColumn.ColumnName = "Title";
			TitleColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(TitleColumn);

			DataColumn TitleOfCourtesyColumn = new DataColumn();
			TitleOfCourtesyColumn.ColumnName = "TitleOfCourtesy";
			TitleOfCourtesyColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(TitleOfCourtesyColumn);

			DataColumn BirthDateColumn = new DataColumn();
			BirthDateColumn.ColumnName = "BirthDate";
			BirthDateColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Employees"].Columns.Add(BirthDateColumn);

			DataColumn HireDateColumn = new DataColumn();
			HireDateColumn.ColumnName = "HireDate";
			HireDateColumn.DataType = typeof(System.DateTime);
			this.m_DataSet.Tables["Employees"].Columns.Add(HireDateColumn);

			DataColumn AddressColumn = new DataColumn();
			AddressColumn.ColumnName = "Address";
			AddressColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(AddressColumn);

			DataColumn CityColumn = new DataColumn();
			CityColumn.ColumnName = "City";
			CityColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(CityColumn);

			DataColumn RegionColumn = new DataColumn();
			RegionColumn.ColumnName = "Region";
			RegionColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(RegionColumn);

			DataColumn PostalCodeColumn = new DataColumn();
			PostalCodeColumn.ColumnName = "PostalCode";
			PostalCodeColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(PostalCodeColumn);

			DataColumn CountryColumn = new DataColumn();
			CountryColumn.ColumnName = "Country";
			CountryColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(CountryColumn);

			DataColumn HomePhoneColumn = new DataColumn();
			HomePhoneColumn.ColumnName = "HomePhone";
			HomePhoneColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(HomePhoneColumn);

			DataColumn ExtensionColumn = new DataColumn();
			ExtensionColumn.ColumnName = "Extension";
			ExtensionColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(ExtensionColumn);

			DataColumn PhotoColumn = new DataColumn();
			PhotoColumn.ColumnName = "Photo";
			PhotoColumn.DataType = typeof(System.Byte[]);
			this.m_DataSet.Tables["Employees"].Columns.Add(PhotoColumn);

			DataColumn NotesColumn = new DataColumn();
			NotesColumn.ColumnName = "Notes";
			NotesColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(NotesColumn);

			DataColumn ReportsToColumn = new DataColumn();
			ReportsToColumn.ColumnName = "ReportsTo";
			ReportsToColumn.DataType = typeof(System.Int32);
			this.m_DataSet.Tables["Employees"].Columns.Add(ReportsToColumn);

			DataColumn PhotoPathColumn = new DataColumn();
			PhotoPathColumn.ColumnName = "PhotoPath";
			PhotoPathColumn.DataType = typeof(System.String);
			this.m_DataSet.Tables["Employees"].Columns.Add(PhotoPathColumn);
			
			keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["Employees"].PrimaryKey = keys;
			
			this.m_DataSet.Tables.Add("Territories");
			keyColumns = new ArrayList();
			
			DataColumn TerritoriesTerritoryIDColumn = new DataColumn();
			TerritoriesTerritoryIDColumn.ColumnName = "TerritoryID";
			TerritoriesTerritoryIDColumn.DataType = typeof(System.String);
			TerritoriesTerritoryIDColumn.Unique = true;
			TerritoriesTerritoryIDColumn.AllowDBNull = false;
			keyColumns.Add(TerritoriesTerritoryIDColumn);
			this.m_DataSet.Tables["Territories"].Columns.Add(TerritoriesTerritoryIDColumn);

			DataColumn TerritoryDescriptionColumn = new DataColumn();
			TerritoryDescriptionColumn.ColumnName = "TerritoryDescription";
			TerritoryDescriptionColumn.DataType = typeof(System.String);
			TerritoryDescriptionColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Territories"].Columns.Add(TerritoryDescriptionColumn);

			DataColumn RegionIDColumn = new DataColumn();
			RegionIDColumn.ColumnName = "RegionID";
			RegionIDColumn.DataType = typeof(System.Int32);
			RegionIDColumn.AllowDBNull = false;
			this.m_DataSet.Tables["Territories"].Columns.Add(RegionIDColumn);
			
			keys = new DataColumn[keyColumns.Count];
			keyColumns.CopyTo(keys);
			this.m_DataSet.Tables["Territories"].PrimaryKey = keys;
			
			// EmployeeTerritoriesItem finds its parent rows through these relations by these exact
			// names, so the names must stay as they are.
			this.m_DataSet.Relations.Add(new DataRelation("EmployeesEmployeeIDEmployeeTerritoriesEmployeeID",this.m_DataSet.Tables["Employees"].Columns["EmployeeID"],this.m_DataSet.Tables["EmployeeTerritories"].Columns["EmployeeID"]));
			this.m_DataSet.Relations.Add(new DataRelation("TerritoriesTerritoryIDEmployeeTerritoriesTerritoryID",this.m_DataSet.Tables["Territories"].Columns["TerritoryID"],this.m_DataSet.Tables["EmployeeTerritories"].Columns["TerritoryID"]));
			// Set after the relations are added, so unique and foreign-key constraints are not
			// checked. A row can therefore be held here while its parent row is not loaded.
			m_DataSet.EnforceConstraints = false;
			// Gives ItemAdded a subscriber from the start, so raising it in Add never invokes a
			// null delegate.
			this.ItemAdded += new ItemAddedDelegate(this.ItemAddedHandler);
		}

		private void ItemAddedHandler(IDataItem item)
		{
		}
	}
}
