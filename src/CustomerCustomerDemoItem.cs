/*
 * Wraps one CustomerCustomerDemo row holding CustomerID and CustomerTypeID and exposes both
 * columns with length checks. Two properties resolve the matching CustomersItem and
 * CustomerDemographicsItem. Each checks the item's parent cache first, then the shared DataSet
 * through a named relation, and otherwise looks the parent up and merges it in. Their setters
 * instead add this item to the parent's child collection. The constructors, Select, Save and
 * Delete follow the same steps as CategoriesItem.
 */
using System;
using System.Data;
using System.Collections;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
	public class CustomerCustomerDemoItem : IDataItem
	{
		private CustomerCustomerDemoCollection m_Collection;
		private DataRow m_DataRow;
		private ArrayList m_ActiveCollections;
		private ArrayList m_ActiveParents;
		
		public CustomerCustomerDemoItem() : this(new CustomerCustomerDemoCollection())
		{
		}
		
		internal CustomerCustomerDemoItem(CustomerCustomerDemoCollection collection)
		{
			m_Collection = collection;
			DataRow datarow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(datarow);
			m_DataRow = datarow;
			Init();
		}
		
		/// <summary>
		/// Takes the result only when the re-run query matches exactly one row. In any other case
		/// DataRow stays null and IsValid reports false.
		/// </summary>
		public CustomerCustomerDemoItem(CustomerCustomerDemoItem item)
		{
			CustomerCustomerDemoCollection collection = new CustomerCustomerDemoCollection(item.Collection);
			if (collection.Count == 1)
			{
				m_Collection = collection;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal CustomerCustomerDemoItem(DataRow customercustomerdemoRow, CustomerCustomerDemoCollection collection)
		{
			m_Collection = collection;
			m_DataRow = customercustomerdemoRow;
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

		public string CustomerID
		{
			get
			{
				return (string) m_DataRow["CustomerID"];
			}
			set
			{
				// A value of 6 or more characters is refused before the row is written.
				if (value.Length > 5)
					throw new DataException("The maximum length for CustomerID cannot exceed 5.");
				m_DataRow["CustomerID"] = value;
			}
		}	

		public string CustomerTypeID
		{
			get
			{
				return (string) m_DataRow["CustomerTypeID"];
			}
			set
			{
				// The same check applies, with a limit of 10 characters.
				if (value.Length > 10)
					throw new DataException("The maximum length for CustomerTypeID cannot exceed 10.");
				m_DataRow["CustomerTypeID"] = value;
			}
		}	

		/// <summary>
		/// Looks first for a cached parent of exactly this type. Next comes a parent row already
		/// linked in the DataSet: the blank row that new CustomersItem() created is removed, and
		/// the item wraps the existing row. Otherwise this row's key values fill the blank parent,
		/// and a lookup that finds exactly one match replaces it. That parent is then merged, and
		/// its key is written back into this row.
		/// </summary>
		public CustomersItem CustomersItem
		{
			get
			{
				// check to see if the object is already resolved
				CustomersItem item = null;
				for (int i=0; i<m_ActiveParents.Count; i++)
				{
					if (m_ActiveParents[i].GetType()==typeof(CustomersItem))
					{
						item = (CustomersItem)m_ActiveParents[i];
						break;
					}
				}

				if (item == null)
				{
					item = new CustomersItem();
					DataRelation relation;
					relation = m_Collection.DataSet.Relations["CustomersCustomerIDCustomerCustomerDemoCustomerID"];
					DataRow itemDataRow = m_DataRow.GetParentRow(relation);
					if (itemDataRow == null)
					{
						for (int i=0; i<relation.ParentColumns.Length; i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] = m_DataRow[relation.ChildColumns[i].ColumnName];
						CustomersItem found = new CustomersItem(item);
						if (found.IsValid)
							item = found;

						// merge into the dataset
						MergeHelper.Merge(item, m_Collection.DataSet);

						// wire child to parents fk's
						for (int i=0; i<relation.ChildColumns.Length; i++)
						{
							DataColumn parentcol = relation.ParentColumns[i];
							DataColumn childcol = relation.ChildColumns[i];
							// Writing the key back keeps this row pointing at whichever parent was
							// merged, whether it is the blank one or the one that was found.
							m_DataRow[childcol] = item.DataRow[parentcol.ColumnName];
						}
					}
					else
					{
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = itemDataRow;
					}
					// The parent then shares this item's DataSet and is cached, so later reads
					// skip the lookup.
					item.Collection.DataSet = m_Collection.DataSet;
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}		
				return item;
			}
			// Only the first cached parent of the same type is dropped. This item then joins the
			// new parent's child collection, and the new parent is cached. A null value throws.
			set
			{
				if (value != null)
				{
					CustomersItem item = value;
					for (int i=0; i<m_ActiveParents.Count; i++)
					{
						if (m_ActiveParents[i].GetType()==item.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					item.CustomerCustomerDemoCollection.Add(this);
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign CustomersItem to null.");
			}
		}

		/// <summary>
		/// Resolves the demographic parent through its own named relation, following the same order
		/// as CustomersItem.
		/// </summary>
		public CustomerDemographicsItem CustomerDemographicsItem
		{
			get
			{
				// check to see if the object is already resolved
				CustomerDemographicsItem item = null;
				for (int i=0; i<m_ActiveParents.Count; i++)
				{
					if (m_ActiveParents[i].GetType()==typeof(CustomerDemographicsItem))
					{
						item = (CustomerDemographicsItem)m_ActiveParents[i];
						break;
					}
				}

				if (item == null)
				{
					item = new CustomerDemographicsItem();
					DataRelation relation;
					relation = m_Collection.DataSet.Relations["CustomerDemographicsCustomerTypeIDCustomerCustomerDemoCustomerTypeID"];
					DataRow itemDataRow = m_DataRow.GetParentRow(relation);
					if (itemDataRow == null)
					{
						for (int i=0; i<relation.ParentColumns.Length; i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] = m_DataRow[relation.ChildColumns[i].ColumnName];
						CustomerDemographicsItem found = new CustomerDemographicsItem(item);
						if (found.IsValid)
							item = found;

						// merge into the dataset
						MergeHelper.Merge(item, m_Collection.DataSet);

						// wire child to parents fk's
						for (int i=0; i<relation.ChildColumns.Length; i++)
						{
							DataColumn parentcol = relation.ParentColumns[i];
							DataColumn childcol = relation.ChildColumns[i];
							m_DataRow[childcol] = item.DataRow[parentcol.ColumnName];
						}
					}
					else
					{
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = itemDataRow;
					}
					item.Collection.DataSet = m_Collection.DataSet;
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}		
				return item;
			}
			// Replaces the cached demographic parent in the same way as the CustomersItem setter.
			set
			{
				if (value != null)
				{
					CustomerDemographicsItem item = value;
					for (int i=0; i<m_ActiveParents.Count; i++)
					{
						if (m_ActiveParents[i].GetType()==item.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					item.CustomerCustomerDemoCollection.Add(this);
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign CustomerDemographicsItem to null.");
			}
		}

		/// <summary>
		/// The filter lives on the collection, so it applies to every item in that collection.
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

		// methods to test for null
		public bool CustomerIDIsNull()
		{
			return m_DataRow.IsNull("CustomerID");
		}
		
		public bool CustomerTypeIDIsNull()
		{
			return m_DataRow.IsNull("CustomerTypeID");
		}
		
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// Afterwards DataRow is null, so IsValid is false.
		/// </summary>
		public void Delete(bool cascade)
		{
			m_DataRow.Delete();
			DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}
		
		/// <summary>
		/// Throws unless the query matches exactly one row. The caches and the old row are dropped
		/// before the merged row takes its place.
		/// </summary>
		public void Select()
		{
			CustomerCustomerDemoItem item = new CustomerCustomerDemoItem(this);
			if (!item.IsValid)
				throw new Exception("A single " + GetType().Name + " was not found that matched the search criteria.");
			ActiveParents.Clear();
			ActiveCollections.Clear();
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = MergeHelper.Merge(item, m_Collection.DataSet);
		}
		
		internal CustomerCustomerDemoCollection Collection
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
		/// Unlike CategoriesItem, this imports no child rows, only this item's own row.
		/// </summary>
		internal DataSet GetDataSet()
		{
			DataSet dataset = m_Collection.DataSet.Clone();
			dataset.Tables["CustomerCustomerDemo"].ImportRow(m_DataRow);
			
			return dataset;
		}

		/// <summary>
		/// Adds the item straight to the inner list, so neither a merge nor the ItemAdded event
		/// happens here.
		/// </summary>
		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();
			m_Collection.Items.Add(this);
		}
		
		private void CollectionItemAdded(IDataItem item)
		{
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		/// <summary>
		/// These forward to the internal members for framework helpers that work through IDataItem.
		/// </summary>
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
