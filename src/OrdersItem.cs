/*
 * Wraps one order row of an ADO.NET DataTable in typed properties and registers the wrapper in an
 * owning OrdersCollection. Column getters cast the stored value, string setters reject values
 * longer than their column's limit, and paired IsNull/SetNull methods handle DBNull. Related
 * parent items and the order-detail collection are built on first read: each is located or
 * created, merged into the owning collection's DataSet with key columns copied across, then cached
 * so later reads return the same object. Select, Save and Delete hand the item to MergeHelper or
 * DataAccessHelper, and GetDataSet copies this order with its detail rows into a fresh DataSet.
 */
namespace DIALOG
{
	using System;
	using System.Data;
	using DIALOG.Framework;
	using System.Collections;
	using DIALOG.Framework.SQLServer;

	public class OrdersItem : IDataItem
	{
		/// <summary>
		/// Owning collection; its BaseTable holds the row, and its DataSet is where related rows
		/// are merged.
		/// </summary>
		private OrdersCollection m_Collection;
		/// <summary>
		/// Backing row for every column property; null after Delete or when the copying constructor
		/// found no single match, which IsValid reports.
		/// </summary>
		private DataRow m_DataRow;
		/// <summary>
		/// Child collections already built for this order, looked up by exact runtime type.
		/// </summary>
		private ArrayList m_ActiveCollections;
		/// <summary>
		/// Parent items already resolved for this order, looked up by exact runtime type; the
		/// setters keep at most one per type.
		/// </summary>
		private ArrayList m_ActiveParents;

		/// <summary>
		/// Starts a new, blank order in a collection of its own.
		/// </summary>
		public OrdersItem() : this(new OrdersCollection())
		{
		}

		/// <summary>
		/// The fresh row is added to the collection's table before Init registers this wrapper, so
		/// row and item are both in place from the start.
		/// </summary>
		internal OrdersItem(OrdersCollection collection)
		{
			m_Collection = collection;
			DataRow ordersRow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(ordersRow);
			m_DataRow = ordersRow;
			Init();
		}
		
		/// <summary>
		/// Builds an OrdersCollection from the given item's collection and adopts it only when it
		/// holds exactly one order; with zero or several, every field stays null and IsValid is
		/// false. Select uses this as its search step. On success the caches are the found item's
		/// own lists, not new ones, and Init is not called.
		/// </summary>
		public OrdersItem(OrdersItem item)
		{
			OrdersCollection orders = new OrdersCollection(item.Collection);
			if (orders.Count == 1)
			{
				m_Collection = orders;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		/// <summary>
		/// Wraps a row that already exists in the collection's table without adding a new one.
		/// </summary>
		internal OrdersItem(DataRow ordersRow, OrdersCollection collection)	
		{
			m_Collection = collection;
			m_DataRow = ordersRow;
			Init();
		}

		public bool IsValid
		{
			get
			{
				return m_DataRow != null;
			}
		}

		public Int32 OrderID
		{
			get
			{
				// The cast throws if the column holds DBNull, so check OrderIDIsNull first when
				// the value may be missing; every getter below works the same way.
				return (int)m_DataRow["OrderID"];
			}
			set
			{
				m_DataRow["OrderID"] = value;
			}
		}

		public string CustomerID
		{
			get
			{
				return (string)m_DataRow["CustomerID"];
			}
			set
			{
				// A null value throws here on Length before reaching the row; use
				// CustomerIDSetNull to clear the column. Five characters are stored, six throw
				// DataException.
				if (value.Length > 5)
					throw new DataException("The maximum length for CustomerID cannot exceed 5.");
				m_DataRow["CustomerID"] = value;
			}
		}

		public Int32 EmployeeID
		{
			get
			{
				return (int)m_DataRow["EmployeeID"];
			}
			set
			{
				m_DataRow["EmployeeID"] = value;
			}
		}

		public DateTime OrderDate
		{
			get
			{
				return (DateTime)m_DataRow["OrderDate"];
			}
			set
			{
				m_DataRow["OrderDate"] = value;
			}
		}

		public DateTime RequiredDate
		{
			get
			{
				return (DateTime)m_DataRow["RequiredDate"];
			}
			set
			{
				m_DataRow["RequiredDate"] = value;
			}
		}

		public DateTime ShippedDate
		{
			get
			{
				return (DateTime)m_DataRow["ShippedDate"];
			}
			set
			{
				m_DataRow["ShippedDate"] = value;
			}
		}
		
		public Int32 ShipVia
		{
			get
			{
				return (int)m_DataRow["ShipVia"];
			}
			set
			{
				m_DataRow["ShipVia"] = value;
			}
		}

		public decimal Freight
		{
			get
			{
				return (decimal)m_DataRow["Freight"];
			}
			set
			{
				m_DataRow["Freight"] = value;
			}
		}

		public string ShipName
		{
			get
			{
				return (string)m_DataRow["ShipName"];
			}
			set
			{
				// Same bound check as CustomerID, here with a limit of 40; the other Ship string
				// setters follow it with their own limits.
				if (value.Length > 40)
					throw new DataException("The maximum length for ShipName cannot exceed 40.");
				m_DataRow["ShipName"] = value;
			}
		}

		public string ShipAddress
		{
			get
			{
				return (string)m_DataRow["ShipAddress"];
			}
			set
			{
				if (value.Length > 60)
					throw new DataException("The maximum length for ShipAddress cannot exceed 60.");
				m_DataRow["ShipAddress"] = value;
			}
		}

		public string ShipCity
		{
			get
			{
				return (string)m_DataRow["ShipCity"];
			}
			set
			{
				if (value.Length > 15)
					throw new DataException("The maximum length for ShipCity cannot exceed 15.");
				m_DataRow["ShipCity"] = value;
			}
		}

		public string ShipRegion
		{
			get
			{
				return (string)m_DataRow["ShipRegion"];
			}
			set
			{
				if (value.Length > 15)
					throw new DataException("The maximum length for ShipRegion cannot exceed 15.");
				m_DataRow["ShipRegion"] = value;
			}
		}

		public string ShipPostalCode
		{
			get
			{
				return (string)m_DataRow["ShipPostalCode"];
			}
			set
			{
				if (value.Length > 10)
					throw new DataException("The maximum length for ShipPostalCode cannot exceed 10.");
				m_DataRow["ShipPostalCode"] = value;
			}
		}

		public string ShipCountry
		{
			get
			{
				return (string)m_DataRow["ShipCountry"];
			}
			set
			{
				if (value.Length > 15)
					throw new DataException("The maximum length for ShipCountry cannot exceed 15.");
				m_DataRow["ShipCountry"] = value;
			}
		}

		//Dependent Collection
		public OrderDetailsCollection OrderDetailsCollection
		{
			// Returns the cached detail collection if one exists; otherwise builds it once and
			// caches it, so changes made through it survive between reads.
			get
			{
				OrderDetailsCollection items = null;
				for (int i = 0; i < m_ActiveCollections.Count; i++)
				{
					if (m_ActiveCollections[i].GetType() == typeof(OrderDetailsCollection))
					{
						items = (OrderDetailsCollection)m_ActiveCollections[i];
						break;
					}
				}
				if (items == null)
				{
					// A throwaway detail item acts as a search template whose foreign-key columns
					// are filled from this order's matching parent columns.
					OrderDetailsItem item = new OrderDetailsItem();
					for (int i=0; i < item.Collection.BaseTable.ParentRelations.Count; i++)
					{
						DataRelation relation = item.Collection.BaseTable.ParentRelations[i];
						// Only relations whose parent table is this row's table contribute; a
						// relation from the order's OrderID to the detail OrderID copies that
						// order number into the template.
						if (relation.ParentTable.TableName == DataRow.Table.TableName)
						{
							for (int j = 0; j < relation.ChildColumns.Length; j++)
							{
								DataColumn parentColumn = relation.ParentColumns[j];
								DataColumn childColumn = relation.ChildColumns[j];
								item.DataRow[childColumn] = DataRow[parentColumn.ColumnName];
							}
						}
					}
					// The collection is built from the template's collection, and each of its
					// items is then merged into this order's DataSet.
					items = new OrderDetailsCollection(item.Collection);
					for (int i = 0; i < items.Items.Count; i++)
						MergeHelper.Merge(items[i], m_Collection.DataSet);
					// Repointing BaseTable and DataSet makes the collection work on the shared
					// tables rather than the template's own.
					items.BaseTable = m_Collection.DataSet.Tables[items.BaseTable.TableName];
					items.DataSet = m_Collection.DataSet;
					// Items later added to this collection get this order recorded as their active
					// parent.
					items.ItemAdded += new ItemAddedDelegate(CollectionItemAdded);
					m_ActiveCollections.Add(items);
				}
				return items;
			}
		}

		public CustomersItem CustomersItem
		{
			get
			{
				CustomersItem item = null;
				for (int i = 0; i < m_ActiveParents.Count; i++)
				{
					if (m_ActiveParents[i].GetType() == typeof(CustomersItem))
					{
						item = (CustomersItem)m_ActiveParents[i];
						break;
					}
				}
				// On a cache miss a new customer item is made; its row is either swapped for the
				// existing parent row or filled from this order's key.
				if (item == null)
				{
					item = new CustomersItem();
					// When the parent row is not already in this DataSet, the customer is loaded
					// by this order's CustomerID; if no single match is found a new customer that
					// holds that CustomerID is used instead.
					DataRelation relation = m_Collection.DataSet.Relations["CustomersCustomerIDOrdersCustomerID"];
					DataRow parentRow = m_DataRow.GetParentRow(relation);
					if (parentRow == null)
					{
						for (int i = 0; i < relation.ParentColumns.Length; i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] =
								m_DataRow[relation.ChildColumns[i].ColumnName];
						CustomersItem found = new CustomersItem(item);
						if (found.IsValid)
							item = found;
						// Merge runs whether the customer was found or newly made, so either way
						// it is placed in this order's DataSet.
						MergeHelper.Merge(item, m_Collection.DataSet);
						for (int i = 0; i < relation.ChildColumns.Length; i++)
						{
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							// Copies the parent key back into the order so the two rows stay
							// linked.
							m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else
					{
						// The row the CustomersItem constructor created is removed from its table,
						// since the existing parent row found through the relation is used
						// instead.
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}
					item.Collection.DataSet = m_Collection.DataSet;
					// IndexOf keeps the same item from being cached twice.
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				return item;
			}
			set
			{
				// The previous parent of this type is dropped from the cache first, keeping at
				// most one per type; then this order is added to the new customer's
				// OrdersCollection.
				if (value != null)
				{
					CustomersItem item = value;
					for (int i = 0; i < m_ActiveParents.Count; i++)
					{
						if (m_ActiveParents[i].GetType() == item.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					item.OrdersCollection.Add(this);
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign CustomersItem to null.");
			}
		}

		public EmployeesItem EmployeesItem
		{
			get
			{
				EmployeesItem item = null;
				for (int i = 0; i < m_ActiveParents.Count; i++)
				{
					if (m_ActiveParents[i].GetType() == typeof(EmployeesItem))
					{
						item = (EmployeesItem)m_ActiveParents[i];
						break;
					}
				}
				if (item == null)
				{
					item = new EmployeesItem();
					// Same lookup-or-create steps as CustomersItem, through the relation keyed on
					// EmployeeID.
					DataRelation relation = m_Collection.DataSet.Relations["EmployeesEmployeeIDOrdersEmployeeID"];
					DataRow parentRow = m_DataRow.GetParentRow(relation);
					if (parentRow == null)
					{
						for (int i = 0; i < relation.ParentColumns.Length; i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] =
								m_DataRow[relation.ChildColumns[i].ColumnName];
						EmployeesItem found = new EmployeesItem(item);
						if (found.IsValid)
							item = found;
						MergeHelper.Merge(item, m_Collection.DataSet);
						for (int i = 0; i < relation.ChildColumns.Length; i++)
						{
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else
					{
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}
					item.Collection.DataSet = m_Collection.DataSet;
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				return item;
			}
			set
			{
				if (value != null)
				{
					EmployeesItem item = value;
					for (int i = 0; i < m_ActiveParents.Count; i++)
					{
						if (m_ActiveParents[i].GetType() == item.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					item.OrdersCollection.Add(this);
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign EmployeesItem to null.");
			}
		}

		public ShippersItem ShippersItem
		{
			get
			{
				ShippersItem item = null;
				for (int i = 0; i < m_ActiveParents.Count; i++)
				{
					if (m_ActiveParents[i].GetType() == typeof(ShippersItem))
					{
						item = (ShippersItem)m_ActiveParents[i];
						break;
					}
				}
				if (item == null)
				{
					item = new ShippersItem();
					// Shippers relate through their ShipperID to this order's ShipVia column, so a
					// missing shipper is looked up by the ShipVia value.
					DataRelation relation = m_Collection.DataSet.Relations["ShippersShipperIDOrdersShipVia"];
					DataRow parentRow = m_DataRow.GetParentRow(relation);
					if (parentRow == null)
					{
						for (int i = 0; i < relation.ParentColumns.Length; i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] =
								m_DataRow[relation.ChildColumns[i].ColumnName];
						ShippersItem found = new ShippersItem(item);
						if (found.IsValid)
							item = found;
						MergeHelper.Merge(item, m_Collection.DataSet);
						for (int i = 0; i < relation.ChildColumns.Length; i++)
						{
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else
					{
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}
					item.Collection.DataSet = m_Collection.DataSet;
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				return item;
			}
			set
			{
				if (value != null)
				{
					ShippersItem item = value;
					for (int i = 0; i < m_ActiveParents.Count; i++)
					{
						if (m_ActiveParents[i].GetType() == item.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}
					}
					item.OrdersCollection.Add(this);
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign ShippersItem to null.");
			}
		}
		
		/// <summary>
		/// Reads and writes the owning collection's filter, so the value is shared by every item in
		/// that collection.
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

		//Null methods
		public bool OrderIDIsNull()
		{
			// OrderID has an IsNull check but no SetNull method, unlike the other columns.
			return m_DataRow.IsNull("OrderID");
		}
		public bool CustomerIDIsNull()
		{
			return m_DataRow.IsNull("CustomerID");
		}
		public void CustomerIDSetNull()
		{
			m_DataRow["CustomerID"] = DBNull.Value;
		}
		public bool EmployeeIDIsNull()
		{
			return m_DataRow.IsNull("EmployeeID");
		}
		public void EmployeeIDSetNull()
		{
			m_DataRow["EmployeeID"] = DBNull.Value;
		}
		public bool OrderDateIsNull()
		{
			return m_DataRow.IsNull("OrderDate");
		}
		public void OrderDateSetNull()
		{
			m_DataRow["OrderDate"] = DBNull.Value;
		}
		public bool RequiredDateIsNull()
		{
			return m_DataRow.IsNull("RequiredDate");
		}
		public void RequiredDateSetNull()
		{
			m_DataRow["RequiredDate"] = DBNull.Value;
		}
		public bool ShippedDateIsNull()
		{
			return m_DataRow.IsNull("ShippedDate");
		}
		public void ShippedDateSetNull()
		{
			m_DataRow["ShippedDate"] = DBNull.Value;
		}
		public bool ShipViaIsNull()
		{
			return m_DataRow.IsNull("ShipVia");
		}
		public void ShipViaSetNull()
		{
			m_DataRow["ShipVia"] = DBNull.Value;
		}
		public bool FreightIsNull()
		{
			return m_DataRow.IsNull("Freight");
		}
		public void FreightSetNull()
		{
			m_DataRow["Freight"] = DBNull.Value;
		}
		public bool ShipNameIsNull()
		{
			return m_DataRow.IsNull("ShipName");
		}
		public void ShipNameSetNull()
		{
			m_DataRow["ShipName"] = DBNull.Value;
		}
		public bool ShipAddressIsNull()
		{
			return m_DataRow.IsNull("ShipAddress");
		}
		public void ShipAddressSetNull()
		{
			m_DataRow["ShipAddress"] = DBNull.Value;
		}
		public bool ShipCityIsNull()
		{
			return m_DataRow.IsNull("ShipCity");
		}
		public void ShipCitySetNull()
		{
			m_DataRow["ShipCity"] = DBNull.Value;
		}
		public bool ShipRegionIsNull()
		{
			return m_DataRow.IsNull("ShipRegion");
		}
		public void ShipRegionSetNull()
		{
			m_DataRow["ShipRegion"] = DBNull.Value;
		}
		public bool ShipPostalCodeIsNull()
		{
			return m_DataRow.IsNull("ShipPostalCode");
		}
		public void ShipPostalCodeSetNull()
		{
			m_DataRow["ShipPostalCode"] = DBNull.Value;
		}
		public bool ShipCountryIsNull()
		{
			return m_DataRow.IsNull("ShipCountry");
		}
		public void ShipCountrySetNull()
		{
			m_DataRow["ShipCountry"] = DBNull.Value;
		}

		//Action methods
		public void Save(bool cascade)
		{
			// DataAccessHelper does the work; cascade is passed through unchanged.
			DataAccessHelper.Save(this, cascade);
		}

		public void Delete(bool cascade)
		{
			// The row is marked deleted before the save so the save sees it in that state;
			// afterwards m_DataRow is null and IsValid returns false.
			m_DataRow.Delete();
			DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}

		public void Select()
		{
			// This item's collection serves as the search; anything but exactly one match throws
			// before any state changes.
			OrdersItem item = new OrdersItem(this);
			if (!item.IsValid)
				throw new Exception("A single " + GetType().Name + " was not found that matched the search criteria.");
			// Cached parents and child collections belonged to the old row, so both caches are
			// emptied before the row is swapped.
			ActiveParents.Clear();
			ActiveCollections.Clear();
			// Only once a single match is found is the old row removed.
			m_DataRow.Table.Rows.Remove(m_DataRow);
			// The row returned by MergeHelper.Merge becomes the backing row.
			m_DataRow = MergeHelper.Merge(item, m_Collection.DataSet);
		}

		internal OrdersCollection Collection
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
				// Computed on each read, so it changes as items are added to or removed from the
				// collection.
				return m_Collection.IndexOf(this);
			}
		}

		internal DataSet GetDataSet()
		{
			// Clone copies the schema without rows, so the result holds only this order and the
			// detail rows reached through the named relation.
			DataSet dataSet = m_Collection.DataSet.Clone();
			dataSet.Tables["Orders"].ImportRow(m_DataRow);
			DataRow[] childRows = m_DataRow.GetChildRows("OrdersOrderIDOrderDetailsOrderID");
			for (int i = 0; i < childRows.Length; i++)
				dataSet.Tables["Order Details"].ImportRow(childRows[i]);
			return dataSet;
		}

		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();
			// Registering in Items makes the item part of its collection; the copying constructor
			// does not do this.
			m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(IDataItem item)
		{
			// Handler for the detail collection's ItemAdded event; the IndexOf check keeps this
			// order from being listed twice as a parent.
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		#region IDataItem Members

		/// <summary>
		/// The explicit interface members forward to the internal properties, so framework helpers
		/// reach the same state.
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

		#endregion
	}
}
