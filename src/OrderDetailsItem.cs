using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;
using DIALOG.Framework.SQLServer;
using DIALOG.Framework;

namespace DIALOG
{
	public class OrderDetailsItem : DIALOG.Framework.IDataItem
	{
		DataRow IDataItem.DataRow { get {return this.DataRow;} set {this.DataRow=value;} }
		IDataCollection IDataItem.Collection { get {return this.Collection;} }
		ArrayList IDataItem.ActiveCollections { get {return this.ActiveCollections;} }
		ArrayList IDataItem.ActiveParents { get {return this.ActiveParents;} }

		private OrderDetailsCollection m_Collection = null;
		private DataRow m_DataRow = null;
		private ArrayList m_ActiveCollections = null;
		private ArrayList m_ActiveParents = null;

		public OrderDetailsItem() : this(new OrderDetailsCollection())
		{
		}

		internal OrderDetailsItem(OrderDetailsCollection collection)
		{
			this.m_Collection = collection;
			// The new row is added to the base table at construction, so even a blank item holds a
			// row there until it is removed.
			DataRow dr = this.m_Collection.BaseTable.NewRow();
			this.m_Collection.BaseTable.Rows.Add(dr);
			this.m_DataRow = dr;
			Init();
		}

		public OrderDetailsItem(OrderDetailsItem item)
		{
			OrderDetailsCollection collection = new OrderDetailsCollection(item.Collection);
			// Exactly one match is accepted. With zero or several matches every field stays null
			// and IsValid is false, which Select relies on.
			if(collection.Count == 1)
			{
				this.m_Collection = collection;
				this.m_ActiveCollections = m_Collection[0].ActiveCollections;
				this.m_ActiveParents = m_Collection[0].ActiveParents;
				this.m_DataRow = m_Collection[0].DataRow;
			}
		}

		/// <summary>
		/// This wraps an existing row and does not add it to the table, unlike the collection-only
		/// constructor.
		/// </summary>
		internal OrderDetailsItem(DataRow orderdetailsRow,OrderDetailsCollection collection)
		{
			this.m_Collection = collection;
			this.m_DataRow = orderdetailsRow;
			Init();
		}

		/// <summary>
		/// Is the object in a semi-valid state (been checked at this level only)
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.m_DataRow != null;
			}
		}

		/// <summary>
		/// Get or Set the OrderID for this item
		/// </summary>
		public int OrderID
		{
			get
			{
				// The cast throws on DBNull, so call OrderIDIsNull first for rows that may be
				// empty. The same holds for every typed getter.
				return (int)this.m_DataRow["OrderID"];
			}
			set{this.m_DataRow["OrderID"] = value;}
		}

		/// <summary>
		/// Get or Set the ProductID for this item
		/// </summary>
		public int ProductID
		{
			get
			{
				return (int)this.m_DataRow["ProductID"];
			}
			set{this.m_DataRow["ProductID"] = value;}
		}

		/// <summary>
		/// Get or Set the UnitPrice for this item
		/// </summary>
		public decimal UnitPrice
		{
			get
			{
				return (decimal)this.m_DataRow["UnitPrice"];
			}
			set{this.m_DataRow["UnitPrice"] = value;}
		}

		/// <summary>
		/// Get or Set the Quantity for this item
		/// </summary>
		public short Quantity
		{
			get
			{
				return (short)this.m_DataRow["Quantity"];
			}
			set{this.m_DataRow["Quantity"] = value;}
		}

		/// <summary>
		/// Get or Set the Discount for this item
		/// </summary>
		public float Discount
		{
			get
			{
				return (float)this.m_DataRow["Discount"];
			}
			set{this.m_DataRow["Discount"] = value;}
		}

		/// <summary>
		/// Get or Set the parent OrdersItem for this item.
		/// </summary>
		public OrdersItem OrdersItem
		{
			get
			{
				// first look in the Parents collection

				OrdersItem item = null;	// the linked OrdersItem

				for(int i=0;i<m_ActiveParents.Count;++i)
				{
					// The type must match exactly, so a subclass of OrdersItem is not treated as
					// the cached parent.
					if(this.m_ActiveParents[i].GetType() == typeof(OrdersItem))
					{
						item = (OrdersItem)m_ActiveParents[i];
						break;
					}
				}
				
				// if not found, build it
				
				if(item == null)
				{
					item = new OrdersItem();
					DataRelation relation = m_Collection.DataSet.Relations["OrdersOrderIDOrderDetailsOrderID"];
					DataRow parentRow = this.m_DataRow.GetParentRow(relation);
					if(parentRow == null)	// no merged link was found create a new OrdersItem
					{
						// Copyfields from the OrderDetailsItem DataRow to the new OrdersItem DataRow
						for(int i=0;i<relation.ParentColumns.Length;i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] = this.m_DataRow[relation.ChildColumns[i].ColumnName];
					
						// look for a match in the database
						OrdersItem found = new OrdersItem(item);
						if(found.IsValid)	// if not matched in the db the new OrdersItem stands in
							item = found;
						// The parent is merged before the keys are copied back, so this row takes
						// its key values from the merged parent row.
						MergeHelper.Merge(item,m_Collection.DataSet);
				
						// Copy the fields from the matched item to the source
						for(int i=0;i<relation.ChildColumns.Length;i++)
						{
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							this.m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else		// a merged link was found
					{
						// remove the blank item from the collection
						item.DataRow.Table.Rows.Remove(item.DataRow);
						// The item now wraps the parent row already in this DataSet, so no
						// duplicate parent row is created.
						item.DataRow = parentRow;
					}
					// The parent is pointed at this item's DataSet, so both sides share one set of
					// tables and relations.
					item.Collection.DataSet = this.m_Collection.DataSet;
					if(this.m_ActiveParents.IndexOf(item) < 0)
						this.m_ActiveParents.Add(item);
				}
				return item;
			}
			set
			{
				if(value != null)
				{
					OrdersItem item = value;
					// Only the first parent of the same type is dropped, because there is at most
					// one per type.
					for(int i=0;i<this.m_ActiveParents.Count;++i)
					{
						if(this.m_ActiveParents[i].GetType() == item.GetType())
						{
							this.m_ActiveParents.RemoveAt(i);		// remove any existing parent of the same type
							break;
						}
					}
					// The link is recorded on the parent's child collection as well as in this
					// item's parent list.
					item.OrderDetailsCollection.Add(this);
					// The IndexOf check keeps the parent list free of duplicates when the same
					// parent is assigned again.
					if(this.m_ActiveParents.IndexOf(item) < 0)
						this.m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign OrdersItem to null.");
			}
		}

		/// <summary>
		/// Get or Set the parent ProductsItem for this item.
		/// </summary>
		public ProductsItem ProductsItem
		{
			get
			{
				// first look in the Parents collection

				ProductsItem item = null;	// the linked ProductsItem

				for(int i=0;i<m_ActiveParents.Count;++i)
				{
					if(this.m_ActiveParents[i].GetType() == typeof(ProductsItem))
					{
						item = (ProductsItem)m_ActiveParents[i];
						break;
					}
				}
				
				// if not found, build it
				
				if(item == null)
				{
					item = new ProductsItem();
					DataRelation relation = m_Collection.DataSet.Relations["ProductsProductIDOrderDetailsProductID"];
					DataRow parentRow = this.m_DataRow.GetParentRow(relation);
					if(parentRow == null)	// no merged link was found create a new ProductsItem
					{
						// Copyfields from the OrderDetailsItem DataRow to the new ProductsItem DataRow
						for(int i=0;i<relation.ParentColumns.Length;i++)
							item.DataRow[relation.ParentColumns[i].ColumnName] = this.m_DataRow[relation.ChildColumns[i].ColumnName];
					
						// look for a match in the database
						ProductsItem found = new ProductsItem(item);
						if(found.IsValid)	// if not matched in the db the new ProductsItem stands in
							item = found;
						MergeHelper.Merge(item,m_Collection.DataSet);
				
						// Copy the fields from the matched item to the source
						for(int i=0;i<relation.ChildColumns.Length;i++)
						{
							DataColumn parentColumn = relation.ParentColumns[i];
							DataColumn childColumn = relation.ChildColumns[i];
							this.m_DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else		// a merged link was found
					{
						// remove the blank item from the collection
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}
					item.Collection.DataSet = this.m_Collection.DataSet;
					if(this.m_ActiveParents.IndexOf(item) < 0)
						this.m_ActiveParents.Add(item);
				}
				return item;
			}
			set
			{
				if(value != null)
				{
					ProductsItem item = value;
					for(int i=0;i<this.m_ActiveParents.Count;++i)
					{
						if(this.m_ActiveParents[i].GetType() == item.GetType())
						{
							this.m_ActiveParents.RemoveAt(i);		// remove any existing parent of the same type
							break;
						}
					}
					item.OrderDetailsCollection.Add(this);
					if(this.m_ActiveParents.IndexOf(item) < 0)
						this.m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign ProductsItem to null.");
			}
		}

		/// <summary>
		/// The filter belongs to the collection, so setting it here affects every item in that
		/// collection.
		/// </summary>
		public string Filter
		{
			get{return this.m_Collection.Filter;}
			set{this.m_Collection.Filter = value;}
		}

		/// <summary>
		/// Check for DBNull
		/// </summary>
		public bool OrderIDIsNull()
		{
			return this.m_DataRow.IsNull("OrderID");
		}

		/// <summary>
		/// Check for DBNull
		/// </summary>
		public bool ProductIDIsNull()
		{
			return this.m_DataRow.IsNull("ProductID");
		}

		/// <summary>
		/// Check for DBNull
		/// </summary>
		public bool UnitPriceIsNull()
		{
			return this.m_DataRow.IsNull("UnitPrice");
		}

		/// <summary>
		/// Check for DBNull
		/// </summary>
		public bool QuantityIsNull()
		{
			return this.m_DataRow.IsNull("Quantity");
		}

		/// <summary>
		/// Check for DBNull
		/// </summary>
		public bool DiscountIsNull()
		{
			return this.m_DataRow.IsNull("Discount");
		}

		/// <summary>
		/// Saves this OrderDetailsItem. true to cascade (override default)
		/// </summary>
		/// <param name="cascade"></param>
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this,cascade);
		}

		/// <summary>
		/// Delete this OrderDetailsItem
		/// </summary>
		public void Delete(bool cascade)
		{
			// The row is marked deleted first, so the save pass sees a deletion. Afterwards the
			// row is cleared, IsValid turns false, and any field access will fail.
			m_DataRow.Delete();
			DataAccessHelper.Save(this,cascade);
			this.m_DataRow = null;
		}

		/// <summary>
		/// Select this OrderDetailsItem regardless of state
		/// </summary>
		public void Select()
		{
			OrderDetailsItem item = new OrderDetailsItem(this);
			if(!item.IsValid)
				throw new Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			ActiveParents.Clear();
			ActiveCollections.Clear();
			// The current row is removed only after the lookup has succeeded, so a failed Select
			// leaves this item unchanged.
			this.m_DataRow.Table.Rows.Remove(this.m_DataRow);
			// The merged row comes from the shared DataSet, so this item then points at that row
			// and not at a copy of its own.
			this.m_DataRow = MergeHelper.Merge(item,this.m_Collection.DataSet);
		}

		internal OrderDetailsCollection Collection
		{
			get{return this.m_Collection;}
		}

		internal DataRow DataRow
		{
			get{return this.m_DataRow;}
			set{this.m_DataRow = value;}
		}

		internal ArrayList ActiveCollections
		{
			get{return this.m_ActiveCollections;}
		}

		internal ArrayList ActiveParents
		{
			get{return this.m_ActiveParents;}
		}

		internal int Index
		{
			get{return this.m_Collection.IndexOf(this);}
		}

		internal DataSet GetDataSet()
		{
			// Clone copies the schema without data, so the result holds only this row, imported
			// with its row state.
			DataSet dataSet = this.m_Collection.DataSet.Clone();
			dataSet.Tables["Order Details"].ImportRow(this.m_DataRow);
			return dataSet;
		}

		private void Init()
		{
			this.m_ActiveCollections = new ArrayList();
			this.m_ActiveParents = new ArrayList();
			// Every constructed item registers itself in its collection's item list.
			this.m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(IDataItem item)
		{
			// The item gains this one as a parent at most once.
			if(item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}
	}
}
