namespace DIALOG
{
	using System;
	using System.Data;
	using System.Collections;
	using DIALOG.Framework;
	using DIALOG.Framework.SQLServer;

	public class ShippersItem : IDataItem
	{
		private  ShippersCollection	m_Collection;
		private  DataRow	        m_DataRow;
		private	 ArrayList	        m_ActiveCollections;
		private	 ArrayList	        m_ActiveParents;
		

		/// <summary>
		///   Constructs a new shippers item.
		/// </summary>
		public ShippersItem()
			: this(new ShippersCollection())
		{
		}

		/// <summary>
		///   Constructs a new shippers item and assigns it to an existing shippers collection.
		/// </summary>
		/// <param name="collection">The collection to which this shippers item should be added.</param>
		internal ShippersItem(ShippersCollection collection)
		{
			m_Collection		= collection;
			DataRow	row 		= m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(row);
			m_DataRow			= row;

			Init();
		}

		/// <summary>
		///   Constructs a new shippers item from the specified shippers item.
		/// </summary>
		/// <param name="item">The shippers item from which to create the new shippers item.</param>
		public ShippersItem(ShippersItem item)
		{
			ShippersCollection collection = new ShippersCollection(item.Collection);
			if (collection.Count == 1)
			{
				m_Collection			= collection;
				m_ActiveCollections		= m_Collection[0].ActiveCollections;
				m_ActiveParents			= m_Collection[0].ActiveParents;
				m_DataRow				= m_Collection[0].DataRow;
			}
		}

		/// <summary>
		///   Constructs a new ShippersItem from an existing row.
		/// </summary>
		/// <param name="shippersRow">The row from which to create the new Shippers item.</param>
		/// <param name="collection">The collection to which this Shippers item should be added.</param>
		internal ShippersItem(DataRow shippersRow, ShippersCollection collection)
		{
			m_Collection	= collection;
			m_DataRow		= shippersRow;

			Init();
		}

		/// <summary>
		///   Indicates whether or not the ShippersItem is valid.
		/// </summary>
		public bool IsValid
		{
			get {return (m_DataRow != null);}
		}

		/// <summary>
		/// The strongly-typed ShippersItem reference to the ShipperID column.
		/// </summary>
		public int ShipperID
		{
			get {return ((int)m_DataRow["ShipperID"]);}
			set {m_DataRow["ShipperID"] = value;}
		}

		/// <summary>
		/// The strongly-typed ShippersItem reference to the CompanyName column.
		/// </summary>
		public string CompanyName
		{
			get {return ((string)m_DataRow["CompanyName"]);}
			set	
			{
				if (value.Length > 40)
					throw new DataException("The maximum length for CompanyName cannot exceed 40.");

				m_DataRow["CompanyName"] = value;
			}
		}

		/// <summary>
		/// The strongly-typed ShippersItem reference to the Phone column.
		/// </summary>
		public string Phone
		{
			get {return ((string)m_DataRow["Phone"]);}
			set	
			{
				if (value.Length > 24)
					throw new DataException("The maximum length for Phone cannot exceed 24.");

				m_DataRow["Phone"] = value;
			}
		}

		/// <summary>
		/// The OrdersCollection associated with this ShippersItem.
		/// </summary>
		public OrdersCollection OrdersCollection
		{
			get 
			{
				OrdersCollection collection = null;

				for (int index = 0; index < m_ActiveCollections.Count; index++)
				{
					if (m_ActiveCollections[index].GetType() == typeof(OrdersCollection))
					{
						collection = (OrdersCollection) m_ActiveCollections[index];
						break;
					}
				}
				if (collection == null)
				{
					OrdersItem item = new OrdersItem();
					for (int childIndex=0; childIndex < item.Collection.BaseTable.ParentRelations.Count; childIndex++) 
					{
						DataRelation relation = item.Collection.BaseTable.ParentRelations[childIndex];
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName) 
						{
							for (int index=0; index < relation.ChildColumns.Length; index++)
							{
								DataColumn pColumn  = relation.ParentColumns[index];
								DataColumn cColumn	= relation.ChildColumns[index];

								item.DataRow[cColumn] = this.DataRow[pColumn.ColumnName];
							}
						}
					}
					collection	= new OrdersCollection(item.Collection);

					//set the foreign keys
					for (int index=0; index < collection.Items.Count; index++) 
						MergeHelper.Merge(collection[index], m_Collection.DataSet);

					collection.BaseTable	= m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet	= this.m_Collection.DataSet;

					collection.ItemAdded	+= new ItemAddedDelegate(this.CollectionItemAdded);
				
					m_ActiveCollections.Add(collection);
				}
				
				return collection;
			}
		}


		/// <summary>
		/// Gets/sets the filter for the collection's item.
		/// </summary>
		public string Filter
		{
			get {return m_Collection.Filter;}
			set {m_Collection.Filter = value;}
		}

		#region Is Null Methods

		/// <summary>
		///   Indicates whether or not the underlying ShipperID property contains null.
		/// </summary>
		public bool ShipperIDIsNull()
		{
			return (m_DataRow.IsNull("ShipperID"));
		}

		/// <summary>
		///   Indicates whether or not the underlying CompanyName property contains null.
		/// </summary>
		public bool CompanyNameIsNull()
		{
			return (m_DataRow.IsNull("CompanyName"));
		}

		/// <summary>
		///   Indicates whether or not the underlying Phone property contains null.
		/// </summary>
		public bool PhoneIsNull()
		{
			return (m_DataRow.IsNull("Phone"));
		}
		#endregion

		#region Set Null Methods

		/// <summary>
		///   Sets the Phone property to DBNull.
		/// </summary>
		public void PhoneSetNull()
		{
			m_DataRow["Phone"] = System.DBNull.Value; 
		}
		#endregion

		#region Public Methods


		/// <summary>
		///   Save the shippers item.
		/// </summary>
		public void Save(bool cascade)
		{
			DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// Delete this instance.
		/// </summary>
		/// <param name="cascade">Determines if execution of the delete should result in a cascade delete in the database and what child items should be updated</param>
		public void Delete(bool cascade)
		{
			this.DataRow.Delete();
			Save(cascade);
			this.m_DataRow = null;
		}

		/// <summary>
		/// Selects one and only one ShippersItem that corresponds with the values of the added parameters
		/// </summary>
		public void Select()
		{
			ShippersItem item = new ShippersItem(this);
			
			if (!item.IsValid)
				throw new Exception("A single " + GetType().Name + " was not found that matched the search criteria.");
			this.ActiveParents.Clear();
			this.ActiveCollections.Clear();
			this.DataRow.Table.Rows.Remove(this.DataRow);
			this.DataRow = MergeHelper.Merge(item, m_Collection.DataSet);
		}

		#endregion

		#region IDataItem Members

		DataRow IDataItem.DataRow 					{get {return this.DataRow;} set {this.DataRow = value;}}
		IDataCollection IDataItem.Collection 		{get {return this.Collection;}}
		ArrayList		IDataItem.ActiveCollections	{get {return this.ActiveCollections;}}
		ArrayList		IDataItem.ActiveParents		{get {return this.ActiveParents;}}
		

		#endregion

		#region Internal Properties

		internal ShippersCollection Collection
		{
			get {return (m_Collection);}
		}

		internal DataRow DataRow
		{
			get {return (m_DataRow);}
			set { m_DataRow = value;}
		}

		internal ArrayList ActiveCollections
		{
			get {return (this.m_ActiveCollections);}
		}

		internal ArrayList ActiveParents
		{
			get {return (this.m_ActiveParents);}
		}

		internal int Index
		{
			get {return (this.m_Collection.IndexOf(this));}
		}
		#endregion

		#region Internal Methods

		internal DataSet GetDataSet()
		{
			DataSet dataSet = this.m_Collection.DataSet.Clone();  // clones 

			// import row data
				dataSet.Tables["Shippers"]					.ImportRow(this.m_DataRow);
			DataRow[] OrdersRows = m_DataRow.GetChildRows("ShippersShipperIDOrdersShipVia");
			for (int index = 0; index < OrdersRows.Length; index++)
				dataSet.Tables["Orders"]				.ImportRow(OrdersRows[index]);
			return dataSet;
		}
		#endregion

		#region Private Methods

		private void Init()
		{
			m_ActiveCollections	= new ArrayList();
			m_ActiveParents		= new ArrayList();

			this.m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(IDataItem item)
		{
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}
		#endregion
	} 
}
