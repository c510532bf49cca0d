/*
 * Keeps a list of category items, each wrapping one row of a Categories table. That table lives in
 * a private DataSet together with a Products table and a relation from Categories.CategoryID to
 * Products.CategoryID. Select and the copying constructor run a query built by QueryHelper and
 * wrap each returned row. Add merges new items into the DataSet, and Save and Delete hand the
 * whole collection to DataAccessHelper. Removing or clearing items also detaches their rows from
 * the base table, which keeps the list and the table in step.
 */
using System;
using System.Data;
using System.Collections;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
	public class CategoriesCollection : CollectionBase, IDataCollection
	{
		/// <summary>
		/// Raised by Add after a new item is merged and listed. Init subscribes an empty handler,
		/// so the field has a target whenever Add invokes it.
		/// </summary>
		private event ItemAddedDelegate m_ItemAdded;
		/// <summary>
		/// Holds both tables. m_BaseTable points at the Categories table inside it, and either can
		/// be replaced through the internal setters.
		/// </summary>
		private DataSet m_DataSet;
		private DataTable m_BaseTable;
		private IDataItem m_ParentItem;
		/// <summary>
		/// Null selects the query from BuildAdHocSelect. Any other text is appended after the
		/// select-all query and a space, so it must be SQL that can follow that statement.
		/// </summary>
		private string m_Filter;

		public CategoriesCollection()
		{
			Init();
		}
		
		/// <summary>
		/// Reads the rows again through DataAccessHelper, using the other collection's query
		/// settings and Filter; that collection's rows are not copied. A null source leaves this
		/// collection empty.
		/// </summary>
		public CategoriesCollection(CategoriesCollection collection)
		{
			Init();
			if (collection != null)
			{
				string SQL;
				QueryHelper helper = new QueryHelper(collection);

				if (collection.Filter == null)
					SQL = helper.BuildAdHocSelect();
				else
					SQL = helper.BuildAdHocSelectAll() + " " + collection.Filter;
					
				// An empty query string skips the database call and leaves the collection empty.
				if (SQL.Length > 0)
				{
					DataAccessHelper.SelectInto(SQL, m_BaseTable);
					// Each wrapping constructor already puts its item in the list through Init.
					// Add therefore finds the item present and only returns its index, with no
					// merge.
					for (int i=0; i<BaseTable.Rows.Count; i++)
						Add(new CategoriesItem(m_BaseTable.Rows[i], this));
				}
			}
		}

		public string Filter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				m_Filter = value;
			}
		}
				
		
		public CategoriesItem this[int index]
		{
			get
			{
				return (CategoriesItem) List[index];
			}
		}

		/// <summary>
		/// Returns the item's index, adding the item only if it is absent. For a new item, each
		/// parent relation of the base table whose parent table holds exactly one row has that
		/// row's key copied into the item's child columns. The row is then merged into this DataSet
		/// and ItemAdded fires. A duplicate just returns its existing index.
		/// </summary>
		public int Add(CategoriesItem item)
		{
			int index = -1;
			if (!List.Contains(item))
			{
				foreach(DataRelation relation in BaseTable.ParentRelations)
				{
					DataTable parenttable = relation.ParentTable;
					if (parenttable.Rows.Count != 1)
						continue;
					for (int i=0; i<parenttable.Rows.Count; i++)
					{
						DataRow parentrow = parenttable.Rows[i];
						for (int j=0; j<relation.ParentColumns.Length; j++)
						{
							DataColumn parentcol = relation.ParentColumns[j];
							DataColumn childcol = relation.ChildColumns[j];
							item.DataRow[childcol.ColumnName] = parentrow[parentcol];
						}
					}
				}
				
				MergeHelper.Merge(item, m_DataSet);
				index = List.Add(item);
				m_ItemAdded(item);
			}
			else
				index = List.IndexOf(item);
				
			return index;
		}
		
		public bool Contains(CategoriesItem item)
		{
			return List.Contains(item);
		}

		public int IndexOf(CategoriesItem item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// OnRemove also takes the row out of the base table without marking it deleted, so a later
		/// Save no longer sees it. To remove rows from the database, use Delete instead.
		/// </summary>
		public void Remove(CategoriesItem item)
		{
			List.Remove(item);
		}
			
		/// <summary>
		/// The new item starts with a blank row in a collection of its own, and Add then merges
		/// that row into this DataSet. With the schema from Init the Categories table has no parent
		/// relation, so no key is copied.
		/// </summary>
		public CategoriesItem NewCategoriesItem()
		{
			CategoriesItem item = new CategoriesItem();
			Add(item);
			return item;
		}

		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Marks every listed row deleted and then saves. The items themselves stay in the list.
		/// </summary>
		public void Delete(bool cascade)
		{
			for (int i=0; i<Count; i++)
			{
				IDataItem item = this[i];
				item.DataRow.Delete();
			}
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Clear runs first, and OnClear detaches the old rows, so they are not mixed with the rows
		/// SelectInto loads.
		/// </summary>
		public void Select()
		{
			string SQL;
			QueryHelper helper = new QueryHelper(this);

			if (Filter == null)
				SQL = helper.BuildAdHocSelect();
			else
				SQL = helper.BuildAdHocSelectAll() + " " + Filter;
				
			Clear();
			if (SQL.Length > 0)
			{
				DataAccessHelper.SelectInto(SQL, m_BaseTable);
				for (int i=0; i<BaseTable.Rows.Count; i++)
					Add(new CategoriesItem(m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>
		/// Keeps the current contents. Only rows appended past the old count are wrapped: with 3
		/// rows present and 5 loaded, rows 3 to 7 become items.
		/// </summary>
		public void SelectAll()
		{
			QueryHelper helper = new QueryHelper(this);
			int rowsBefore = m_BaseTable.Rows.Count;
			DataAccessHelper.SelectInto(helper.BuildAdHocSelectAll(), m_BaseTable);
			for (int i=rowsBefore; i<m_BaseTable.Rows.Count; i++)
				Add(new CategoriesItem(m_BaseTable.Rows[i], this));
		}
		
		internal DataSet DataSet
		{
			get
			{
				return m_DataSet;
			}
			set
			{
				m_DataSet = value;
			}
		}

		internal DataTable BaseTable
		{
			get
			{
				return m_BaseTable;
			}
			set
			{
				m_BaseTable = value;
			}
		}

		internal IList Items
		{
			get
			{
				return List;
			}
		}
				
		internal IDataItem ParentItem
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
		
		internal event ItemAddedDelegate ItemAdded
		{
			add
			{
				m_ItemAdded += value;
			}
			remove
			{
				m_ItemAdded -= value;
			}
		}

		/// <summary>
		/// Runs before CollectionBase drops the entry. A null row, as an item's Delete leaves
		/// behind, is skipped.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			IDataItem item = (IDataItem) value;
			if (item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}
		
		/// <summary>
		/// Runs before the list is emptied, so every item is still reachable by index while its row
		/// is detached.
		/// </summary>
		protected override void OnClear()
		{
			for (int i=0; i<Count; i++)
				if (this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		}

		/// <summary>
		/// Relations.Add also creates a foreign key constraint. Because EnforceConstraints is
		/// turned off afterwards, Products rows whose CategoryID has no matching category can still
		/// be held.
		/// </summary>
		private void Init()
		{
			m_DataSet = new DataSet();

			// Categories
			m_DataSet.Tables.Add("Categories");
			m_BaseTable = m_DataSet.Tables["Categories"];
			ArrayList primarykey;
			DataColumn[] primarykeycolumns;

			primarykey = new ArrayList();
			DataColumn CategoryID_0 = new DataColumn();
			CategoryID_0.ColumnName = "CategoryID";
			CategoryID_0.DataType = typeof(System.Int32);	
			// A seed and step of -1 give rows created locally the keys -1, -2, -3 and so on.
			CategoryID_0.AutoIncrement = true;
			CategoryID_0.AutoIncrementSeed = -1;
			CategoryID_0.AutoIncrementStep = -1;
			CategoryID_0.Unique = true;
			CategoryID_0.AllowDBNull = false;
			primarykey.Add(CategoryID_0);
			m_DataSet.Tables["Categories"].Columns.Add(CategoryID_0);

			DataColumn CategoryName_1 = new DataColumn();
			CategoryName_1.ColumnName = "CategoryName";
			CategoryName_1.DataType = typeof(System.String);	
			CategoryName_1.AllowDBNull = false;
			m_DataSet.Tables["Categories"].Columns.Add(CategoryName_1);

			DataColumn Description_2 = new DataColumn();
			Description_2.ColumnName = "Description";
			Description_2.DataType = typeof(System.String);	
			m_DataSet.Tables["Categories"].Columns.Add(Description_2);

			DataColumn Picture_3 = new DataColumn();
			Picture_3.ColumnName = "Picture";
			Picture_3.DataType = typeof(System.Byte[]);	
			m_DataSet.Tables["Categories"].Columns.Add(Picture_3);

			// now make the primary key for table Categories
			primarykeycolumns = new DataColumn[primarykey.Count];
			primarykey.CopyTo(primarykeycolumns);
			m_DataSet.Tables["Categories"].PrimaryKey = primarykeycolumns;
			

			// Products
			m_DataSet.Tables.Add("Products");
			primarykey = new ArrayList();
			DataColumn ProductID_0 = new DataColumn();
			ProductID_0.ColumnName = "ProductID";
			ProductID_0.DataType = typeof(System.Int32);	
			ProductID_0.AutoIncrement = true;
			ProductID_0.AutoIncrementSeed = -1;
			ProductID_0.AutoIncrementStep = -1;
			ProductID_0.Unique = true;
			ProductID_0.AllowDBNull = false;
			primarykey.Add(ProductID_0);
			m_DataSet.Tables["Products"].Columns.Add(ProductID_0);

			DataColumn ProductName_1 = new DataColumn();
			ProductName_1.ColumnName = "ProductName";
			ProductName_1.DataType = typeof(System.String);	
			ProductName_1.AllowDBNull = false;
			m_DataSet.Tables["Products"].Columns.Add(ProductName_1);

			DataColumn SupplierID_2 = new DataColumn();
			SupplierID_2.ColumnName = "SupplierID";
			SupplierID_2.DataType = typeof(System.Int32);	
			m_DataSet.Tables["Products"].Columns.Add(SupplierID_2);

			DataColumn CategoryID_3 = new DataColumn();
			CategoryID_3.ColumnName = "CategoryID";
			CategoryID_3.DataType = typeof(System.Int32);	
			m_DataSet.Tables["Products"].Columns.Add(CategoryID_3);

			DataColumn QuantityPerUnit_4 = new DataColumn();
			QuantityPerUnit_4.ColumnName = "QuantityPerUnit";
			QuantityPerUnit_4.DataType = typeof(System.String);	
			m_DataSet.Tables["Products"].Columns.Add(QuantityPerUnit_4);

			DataColumn UnitPrice_5 = new DataColumn();
			UnitPrice_5.ColumnName = "UnitPrice";
			UnitPrice_5.DataType = typeof(System.Decimal);	
			m_DataSet.Tables["Products"].Columns.Add(UnitPrice_5);

			DataColumn UnitsInStock_6 = new DataColumn();
			UnitsInStock_6.ColumnName = "UnitsInStock";
			UnitsInStock_6.DataType = typeof(System.Int16);	
			m_DataSet.Tables["Products"].Columns.Add(UnitsInStock_6);

			DataColumn UnitsOnOrder_7 = new DataColumn();
			UnitsOnOrder_7.ColumnName = "UnitsOnOrder";
			UnitsOnOrder_7.DataType = typeof(System.Int16);	
			m_DataSet.Tables["Products"].Columns.Add(UnitsOnOrder_7);

			DataColumn ReorderLevel_8 = new DataColumn();
			ReorderLevel_8.ColumnName = "ReorderLevel";
			ReorderLevel_8.DataType = typeof(System.Int16);	
			m_DataSet.Tables["Products"].Columns.Add(ReorderLevel_8);

			DataColumn Discontinued_9 = new DataColumn();
			Discontinued_9.ColumnName = "Discontinued";
			Discontinued_9.DataType = typeof(System.Boolean);	
			Discontinued_9.AllowDBNull = false;
			m_DataSet.Tables["Products"].Columns.Add(Discontinued_9);

			// now make the primary key for table Products
			primarykeycolumns = new DataColumn[primarykey.Count];
			primarykey.CopyTo(primarykeycolumns);
			m_DataSet.Tables["Products"].PrimaryKey = primarykeycolumns;
			

			// create relations

			// CategoriesCategoryIDProductsCategoryID
			m_DataSet.Relations.Add(new DataRelation("CategoriesCategoryIDProductsCategoryID"
				, m_DataSet.Tables["Categories"].Columns["CategoryID"]
				, m_DataSet.Tables["Products"].Columns["CategoryID"]));


			// disable constraint checking so we can stuff in the cast
			m_DataSet.EnforceConstraints = false;

			// trap for the item add event
			m_ItemAdded += new ItemAddedDelegate(ItemAddedHandler);
		}
		
		/// <summary>
		/// Does nothing; its subscription in Init only ensures that raising m_ItemAdded never meets
		/// a null delegate.
		/// </summary>
		private void ItemAddedHandler(IDataItem item)
		{
		}
		
		/// <summary>
		/// These forward to the internal members, so helpers working through IDataCollection see
		/// the same DataSet, table, list and parent.
		/// </summary>
		DataSet IDataCollection.DataSet
		{
			get
			{
				return DataSet;
			}
			set
			{
				DataSet = value;
			}
		}	

		DataTable IDataCollection.BaseTable
		{
			get
			{
				return BaseTable;
			}
			set
			{
				BaseTable = value;
			}
		}

		IList IDataCollection.Items
		{
			get
			{
				return Items;
			}
		}

		IDataItem IDataCollection.ParentItem
		{
			get
			{
				return ParentItem;
			}
			set
			{
				ParentItem = value;
			}
		}	
	}
}
