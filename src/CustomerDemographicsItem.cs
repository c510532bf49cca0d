/*
 * Wraps one CustomerDemographics row together with the collection whose DataSet holds it.
 * Properties read and write the row's columns with length checks. The
 * CustomerCustomerDemoCollection property loads the child rows once, moves them into this item's
 * DataSet and caches that collection in ActiveCollections. Select re-runs the collection's query
 * and replaces this row with the single match, and Save and Delete go through
 * DataAccessHelper.Save.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using DIALOG.Framework;
using DIALOG.Framework.SQLServer;


namespace DIALOG
{

	public class CustomerDemographicsItem : IDataItem 
	{
		#region Class Private Members

		private CustomerDemographicsCollection m_Collection;
		private DataRow m_DataRow;
		private ArrayList m_ActiveCollections;
		private ArrayList m_ActiveParents;
			
		#endregion

		#region Class Constructor(s)
		
		public CustomerDemographicsItem() : this(new CustomerDemographicsCollection())
		{
		}

		/// <summary>
		/// Creates a blank row in the collection's base table and lists the item in the collection
		/// without going through its Add.
		/// </summary>
		internal CustomerDemographicsItem(CustomerDemographicsCollection collection)
		{
			m_Collection = collection;

			DataRow row = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(row);
			m_DataRow = row;

			Init();
		}

		/// <summary>
		/// Re-queries using the given item's collection and Filter. This copy takes that row and
		/// the tracking lists only when exactly one row comes back; otherwise every field stays
		/// null and IsValid is false.
		/// </summary>
		public CustomerDemographicsItem(CustomerDemographicsItem item)
		{
			CustomerDemographicsCollection collection = new CustomerDemographicsCollection(item.Collection);

			if (collection.Count == 1)
			{
				m_Collection = collection;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal CustomerDemographicsItem(DataRow customerdemographicsRow,CustomerDemographicsCollection collection)
		{
			m_Collection = collection;

			m_DataRow = customerdemographicsRow;
		
			Init();
		}

		#endregion

		#region Class Public Properties

		public bool IsValid
		{
			get
			{
				return (m_DataRow != null);
			}
		}

		/// <summary>
		/// The getter's cast throws on a DBNull value, so check CustomerTypeIDIsNull first. The
		/// setter rejects strings longer than 10 characters, and a null value fails at
		/// value.Length.
		/// </summary>
		public string CustomerTypeID 
		{
			get 
			{
				return(string)m_DataRow["CustomerTypeID"];
			}
			set
			{
				if (value.Length > 10)
				{
					throw new DataException("The maximum length for CustomerTypeID cannot exceed 10.");
				}
				m_DataRow["CustomerTypeID"] = value;	
			}
		}			

		public string CustomerDesc 
		{
			get 
			{
				return(string)m_DataRow["CustomerDesc"];
			}
			set
			{
				if (value.Length > 1073741823)
				{
					throw new DataException("The maximum length for CustomerDesc cannot exceed 1073741823.");
				}
				m_DataRow["CustomerDesc"] = value;	
			}
		}			


		/// <summary>
		/// Returns the cached child collection if one exists. Otherwise it fills a template child
		/// item with this row's keys for each relation whose parent is this row's table, then
		/// queries with the template's collection. It merges each loaded item into this item's
		/// DataSet and repoints the collection at that DataSet and table. Finally it subscribes
		/// CollectionItemAdded so that children added later list this item as a parent.
		/// </summary>
		public CustomerCustomerDemoCollection CustomerCustomerDemoCollection
		{
			get
			{
				CustomerCustomerDemoCollection collection = null;

				for (int i = 0; i < m_ActiveCollections.Count; i++)
				{
					if (m_ActiveCollections[i].GetType() == typeof(CustomerCustomerDemoCollection))
					{
						collection = (CustomerCustomerDemoCollection)m_ActiveCollections[i];
						
						break;
					}
				}

				if (collection == null)
				{
					CustomerCustomerDemoItem item = new CustomerCustomerDemoItem();
			
					for (int i = 0; i < item.Collection.BaseTable.ParentRelations.Count; i++)
					{
						DataRelation relation = item.Collection.BaseTable.ParentRelations[i];
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName)
						{
							for (int ii = 0; ii < relation.ChildColumns.Length; ii++)
							{
								DataColumn parentColumn = relation.ParentColumns[ii];
								DataColumn childColumn = relation.ChildColumns[ii];
								
								item.DataRow[childColumn] = this.DataRow[parentColumn.ColumnName];
							}
						}
					}
			
					collection = new CustomerCustomerDemoCollection(item.Collection);

					for (int i = 0; i < collection.Items.Count; i++)
					{
						MergeHelper.Merge(collection[i], this.m_Collection.DataSet);
					}

					collection.BaseTable = this.m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = this.m_Collection.DataSet;
					collection.ItemAdded += new ItemAddedDelegate(this.CollectionItemAdded);
					this.m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}	

		/// <summary>
		/// Filter is stored on the collection, so every item in the same collection shares it.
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

		#endregion
				
		#region Class Public Methods

		public bool CustomerTypeIDIsNull()
		{
			return m_DataRow.IsNull("CustomerTypeID");
		}

		public bool CustomerDescIsNull()
		{
			return m_DataRow.IsNull("CustomerDesc");
		}

		public void CustomerDescSetNull()
		{
			m_DataRow["CustomerDesc"] = DBNull.Value;
		}

		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}
		
		/// <summary>
		/// DataRow is cleared after saving, so IsValid turns false and a later OnRemove skips the
		/// row.
		/// </summary>
		public void Delete(bool cascade)
		{
			this.m_DataRow.Delete();
			DataAccessHelper.Save(this, cascade);
			this.m_DataRow = null;
		}
	
		/// <summary>
		/// Throws unless the query matches exactly one row. The cached collections and parents are
		/// dropped and the old row is removed from its table before the merged row is taken.
		/// </summary>
		public void Select()
		{
			CustomerDemographicsItem clone = new CustomerDemographicsItem(this);

			if (!clone.IsValid)
				throw new Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			this.ActiveParents.Clear();
			this.ActiveCollections.Clear();
			this.m_DataRow.Table.Rows.Remove(this.m_DataRow);
			this.m_DataRow = DIALOG.Framework.MergeHelper.Merge(clone, this.m_Collection.DataSet);
		}

		#endregion

		#region Class Internal Properties

		internal CustomerDemographicsCollection Collection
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
		
		#endregion
		
		#region Class Internal Methods

		/// <summary>
		/// DataSet.Clone copies only the schema, so the result holds just this row and the
		/// CustomerCustomerDemo children found through the named relation.
		/// </summary>
		internal DataSet GetDataSet()
		{
			DataSet set = this.m_Collection.DataSet.Clone();

			set.Tables["CustomerDemographics"].ImportRow(this.m_DataRow);
			DataRow[] children;
 
			children = this.m_DataRow.GetChildRows("CustomerDemographicsCustomerTypeIDCustomerCustomerDemoCustomerTypeID");
			for (int i = 0; i < children.Length; i++)
			{
				set.Tables["CustomerCustomerDemo"].ImportRow(children[i]);
			}

			return set;
		}
		
		#endregion

		#region Class Private Members

		/// <summary>
		/// Lists the item by adding to Items directly, which bypasses the collection's Add.
		/// </summary>
		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();

			m_Collection.Items.Add(this);
		}
		
		/// <summary>
		/// Records this item as a parent of a newly added child only once; repeated adds do not
		/// duplicate it.
		/// </summary>
		private void CollectionItemAdded(IDataItem item) 
		{
			if (item.ActiveParents.IndexOf(this) < 0)
			{
				item.ActiveParents.Add(this);
			}
		}

		#endregion

		#region IDataItem Interface Implementation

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

		#endregion
	}
		
}
