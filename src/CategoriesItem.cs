/*
 * Wraps one Categories row and exposes its columns as typed properties that read and write that
 * DataRow directly. An item either gets a new row in its collection's table or wraps a loaded row,
 * and either way it registers itself in that collection's list. ProductsCollection builds and
 * caches a child collection that shares this item's DataSet. Select reloads the row by running the
 * collection's query again, and Save and Delete pass the item to DataAccessHelper.
 */
using System;
using System.Data;
using System.Collections;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
	public class CategoriesItem : IDataItem
	{
		private CategoriesCollection m_Collection;
		private DataRow m_DataRow;
		private ArrayList m_ActiveCollections;
		private ArrayList m_ActiveParents;
		
		/// <summary>
		/// Creates a collection of its own that holds a single new, blank row.
		/// </summary>
		public CategoriesItem() : this(new CategoriesCollection())
		{
		}
		
		internal CategoriesItem(CategoriesCollection collection)
		{
			m_Collection = collection;
			DataRow datarow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(datarow);
			m_DataRow = datarow;
			Init();
		}
		
		/// <summary>
		/// Runs the given item's collection query into a new collection and accepts only an exact
		/// single match. In any other case DataRow stays null and IsValid is false.
		/// </summary>
		public CategoriesItem(CategoriesItem item)
		{
			CategoriesCollection collection = new CategoriesCollection(item.Collection);
			if (collection.Count == 1)
			{
				m_Collection = collection;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal CategoriesItem(DataRow categoriesRow, CategoriesCollection collection)
		{
			m_Collection = collection;
			m_DataRow = categoriesRow;
			Init();
		}

		public bool IsValid
		{
			get
			{
				if (m_DataRow == null)
					return false;
				else
					return true;
			}
		}

		public int CategoryID
		{
			get
			{
				return (int) m_DataRow["CategoryID"];
			}
			set
			{
				m_DataRow["CategoryID"] = value;
			}
		}	

		public string CategoryName
		{
			get
			{
				return (string) m_DataRow["CategoryName"];
			}
			set
			{
				if (value.Length > 15)
					throw new DataException("The maximum length for CategoryName cannot exceed 15.");
				m_DataRow["CategoryName"] = value;
			}
		}	

		public string Description
		{
			get
			{
				// A DBNull value makes this cast throw, so check DescriptionIsNull first; to store
				// null, call DescriptionSetNull.
				return (string) m_DataRow["Description"];
			}
			set
			{
				if (value.Length > 1073741823)
					throw new DataException("The maximum length for Description cannot exceed 1073741823.");
				m_DataRow["Description"] = value;
			}
		}	

		public byte[] Picture
		{
			get
			{
				return (byte[]) m_DataRow["Picture"];
			}
			set
			{
				m_DataRow["Picture"] = value;
			}
		}	

		/// <summary>
		/// Returns the cached collection if there is one. Otherwise this row's key is copied into a
		/// blank product row for each relation from this table; for example, CategoryID 7 gives the
		/// product row CategoryID 7. A ProductsCollection is then built from that row's collection
		/// and its items are merged here. Finally the collection is pointed at this DataSet's
		/// Products table and cached.
		/// </summary>
		public ProductsCollection ProductsCollection
		{
			get
			{
				ProductsCollection collection = null;
				for (int c=0; c<m_ActiveCollections.Count; c++)
				{
					if (m_ActiveCollections[c].GetType()==typeof(ProductsCollection))
					{
						collection = (ProductsCollection)m_ActiveCollections[c];
						break;
					}
				}
				if (collection == null)
				{
					// stuff the data row primary key into the child and cast it in
					ProductsItem item = new ProductsItem();
					foreach (DataRelation datarelation in item.Collection.BaseTable.ParentRelations)
					{
						if (datarelation.ParentTable.TableName == DataRow.Table.TableName)
						{
							for (int i=0; i<datarelation.ChildColumns.Length; i++)
							{
								DataColumn parentcol = datarelation.ParentColumns[i];
								DataColumn childcol = datarelation.ChildColumns[i];
								item.DataRow[childcol] = DataRow[parentcol.ColumnName];
							}
						}
					}
					collection = new ProductsCollection(item.Collection);

					// merge into the dataset
					for (int i=0; i<collection.Items.Count; i++)
						MergeHelper.Merge(collection[i], m_Collection.DataSet);

					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					
					// trap for the add event so the relation is resolved
					collection.ItemAdded += new ItemAddedDelegate(CollectionItemAdded);
					
					m_ActiveCollections.Add(collection);
				}
				return collection;
			}
		}

		/// <summary>
		/// The filter lives on the collection, so setting it affects every item in that collection.
		/// </summary>
		public string Filter
		{
			get
			{
				return m_Collection.Filter;
			}
			set
			{
				m_Collection.Filter = value;
			}
		}

		// methods to test for and set null
		public bool CategoryIDIsNull()
		{
			return m_DataRow.IsNull("CategoryID");
		}
		
		public bool CategoryNameIsNull()
		{
			return m_DataRow.IsNull("CategoryName");
		}
		
		public bool DescriptionIsNull()
		{
			return m_DataRow.IsNull("Description");
		}
		
		public void DescriptionSetNull()
		{
			m_DataRow["Description"] = DBNull.Value;
		}
		
		public bool PictureIsNull()
		{
			return m_DataRow.IsNull("Picture");
		}
		
		public void PictureSetNull()
		{
			m_DataRow["Picture"] = DBNull.Value;
		}	
		
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Afterwards DataRow is null, so IsValid is false and the column properties can no longer
		/// be read.
		/// </summary>
		public void Delete(bool cascade)
		{
			m_DataRow.Delete();
			DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}
		
		/// <summary>
		/// Throws unless exactly one row matches. The caches are cleared and the old row is removed
		/// before the merged row replaces it, so no links to the old row remain.
		/// </summary>
		public void Select()
		{
			CategoriesItem item = new CategoriesItem(this);
			if (!item.IsValid)
				throw new Exception("A single " + GetType().Name + " was not found that matched the search criteria.");
			ActiveParents.Clear();
			ActiveCollections.Clear();
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = MergeHelper.Merge(item, m_Collection.DataSet);
		}
		
		internal CategoriesCollection Collection
		{
			get
			{
				return m_Collection;
			}
		}

		internal DataRow DataRow
		{
			get
			{
				return m_DataRow;
			}
			set
			{
				m_DataRow = value;
			}
		}

		internal ArrayList ActiveCollections
		{
			get
			{
				return m_ActiveCollections;
			}
		}

		internal ArrayList ActiveParents
		{
			get
			{
				return m_ActiveParents;
			}
		}

		internal int Index
		{
			get
			{
				return m_Collection.IndexOf(this);
			}
		}
		
		/// <summary>
		/// Clone copies only the schema. ImportRow keeps row states while it brings in this row and
		/// its Products children.
		/// </summary>
		internal DataSet GetDataSet()
		{
			DataSet dataset = m_Collection.DataSet.Clone();
			dataset.Tables["Categories"].ImportRow(m_DataRow);

			// children
			DataRow[] Products = m_DataRow.GetChildRows("CategoriesCategoryIDProductsCategoryID");
			for (int i=0; i<Products.Length; i++)
				dataset.Tables["Products"].ImportRow(Products[i]);
			return dataset;
		}
		
		/// <summary>
		/// Adds the item straight to the inner list and bypasses Add, so no merge happens and no
		/// ItemAdded event fires.
		/// </summary>
		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();
			m_Collection.Items.Add(this);
		}
		
		/// <summary>
		/// Records this category as a parent of the added product, at most once.
		/// </summary>
		private void CollectionItemAdded(IDataItem item)
		{
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		IDataCollection IDataItem.Collection
		{
			get
			{
				return Collection;
			}
		}

		DataRow IDataItem.DataRow
		{
			get
			{
				return DataRow;
			}
			set
			{
				DataRow = value;
			}
		}

		ArrayList IDataItem.ActiveCollections
		{
			get
			{
				return ActiveCollections;
			}
		}

		ArrayList IDataItem.ActiveParents
		{
			get
			{
				return ActiveParents;
			}
		}
	}
}
