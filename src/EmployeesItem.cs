using System;
using System.Collections;
using System.Data;
using DIALOG.Framework;
using DIALOG.Framework.SQLServer;

namespace DIALOG
{
	/// <summary>
	/// Represents a single item from the Employees table.
	/// </summary>
	public class EmployeesItem : IDataItem
	{
		// Local members
		private EmployeesCollection m_Collection;			// The collection containing this item
		private DataRow m_DataRow;										// The row providing the data
		private ArrayList m_ActiveCollections;				// Active subordinate collections
		private ArrayList m_ActiveParents;						// Active parents

		//======================================================================
		// Constructors
		//======================================================================
		/// <summary>
		/// Initializes a new instance of the EmployeesItem class.
		/// </summary>
		public EmployeesItem() : this(new EmployeesCollection()) {}

		/// <summary> Creates new EmployeesItem class
		/// 		Parameters:
		///				collection:the collection that this data row will belong to
		///				Returns: EmployeesItem instance
		/// </summary>

		internal EmployeesItem(EmployeesCollection collection)
		{
			m_Collection = collection;
			// The new row goes into the base table at once, so an item made this way exists as an
			// added row in its collection even if no field is ever set.
			DataRow employeesRow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(employeesRow);
			m_DataRow = employeesRow;
			// Init must run after m_DataRow and m_Collection are assigned, because it registers
			// this item in the collection's Items.
			this.Init();
		}

		/// <summary> Searches for EmployeesItem at target db and create a object
		/// Parameters:
		///			item:serachs for a employees item with what the item contains
		///			Returns:EmployeesItem instance
		/// </summary>

		public EmployeesItem(EmployeesItem item)
		{
			// Constructs a fresh collection from the given item's collection, which searches the
			// database. The fields are filled only when exactly one row matches. With zero or
			// several matches every field stays null, so IsValid is false and the other members
			// cannot be used.
			EmployeesCollection collection = new EmployeesCollection(item.Collection);

			if (collection.Count == 1)
			{
				m_Collection = collection;
				// Takes over the matched item's caches and row instead of calling Init, so this
				// item shares its parent and child lists with the item found in the collection.
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		/// <summary> Creates an EmployeesItem for an existing row of the collection
		///	
		/// </summary>

		internal EmployeesItem(DataRow employeesRow, EmployeesCollection collection)
		{
			m_Collection = collection;
			m_DataRow = employeesRow;
			// The row is expected to belong to the collection's base table already; it is not
			// added again here.
			this.Init();
		}

		//======================================================================
		// Public members accessible from clients
		//======================================================================

		/// <summary> Checks if datarow is valid
		/// </summary>
		public bool IsValid
		{
			// False after Delete, or after the searching constructor found no single match.
			get { return m_DataRow != null; }
		}

		/// <summary> Gets EmployeeID 
		/// </summary>
		public Int32 EmployeeID
		{
			// Casting DBNull throws InvalidCastException, so check EmployeeIDIsNull first on rows
			// whose key has not been set. The other value-type and reference getters behave the
			// same for null columns.
			get {return (Int32)m_DataRow["EmployeeID"];}
			set {m_DataRow["EmployeeID"] =  value;}
		}
		/// <summary> Gets LastName 
		/// </summary>
		public string LastName
		{
			get {return (string)m_DataRow["LastName"];}
			set {	
				// A null value throws on Length rather than storing DBNull; clear a column with
				// the matching SetNull method instead. Lengths equal to the limit are accepted, so
				// 20 characters pass and 21 throw.
				if (value.Length > 20)
					throw new DataException("The maximum length for LastName cannot exceed 20.");
				m_DataRow["LastName"] =  value;}
		}
		/// <summary> Gets FirstName 
		/// </summary>
		public string FirstName
		{
			get {return (string)m_DataRow["FirstName"];}
			set {	
				if (value.Length > 10)
					throw new DataException("The maximum length for FirstName cannot exceed 10.");
				m_DataRow["FirstName"] =  value;}
		}
		/// <summary> Gets Title 
		/// </summary>
		public string Title
		{
			get {return (string)m_DataRow["Title"];}
			set {	
				if (value.Length > 30)
					throw new DataException("The maximum length for Title cannot exceed 30.");
				m_DataRow["Title"] =  value;}
		}
		/// <summary> Gets TitleOfCourtesy 
		/// </summary>
		public string TitleOfCourtesy
		{
			get {return (string)m_DataRow["TitleOfCourtesy"];}
			set {	
				if (value.Length > 25)
					throw new DataException("The maximum length for TitleOfCourtesy cannot exceed 25.");
				m_DataRow["TitleOfCourtesy"] =  value;}
		}
		/// <summary> Gets BirthDate 
		/// </summary>
		public DateTime BirthDate
		{
			get {return (DateTime)m_DataRow["BirthDate"];}
			set {m_DataRow["BirthDate"] =  value;}
		}
		/// <summary> Gets HireDate 
		/// </summary>
		public DateTime HireDate
		{
			get {return (DateTime)m_DataRow["HireDate"];}
			set {m_DataRow["HireDate"] =  value;}
		}
		/// <summary> Gets Address 
		/// </summary>
		public string Address
		{
			get {return (string)m_DataRow["Address"];}
			set {	
				if (value.Length > 60)
					throw new DataException("The maximum length for Address cannot exceed 60.");
				m_DataRow["Address"] =  value;}
		}
		/// <summary> Gets City 
		/// </summary>
		public string City
		{
			get {return (string)m_DataRow["City"];}
			set {	
				if (value.Length > 15)
					throw new DataException("The maximum length for City cannot exceed 15.");
				m_DataRow["City"] =  value;}
		}
		/// <summary> Gets Region 
		/// </summary>
		public string Region
		{
			get {return (string)m_DataRow["Region"];}
			set {	
				if (value.Length > 15)
					throw new DataException("The maximum length for Region cannot exceed 15.");
				m_DataRow["Region"] =  value;}
		}
		/// <summary> Gets PostalCode 
		/// </summary>
		public string PostalCode
		{
			get {return (string)m_DataRow["PostalCode"];}
			set {	
				if (value.Length > 10)
					throw new DataException("The maximum length for PostalCode cannot exceed 10.");
				m_DataRow["PostalCode"] =  value;}
		}
		/// <summary> Gets Country 
		/// </summary>
		public string Country
		{
			get {return (string)m_DataRow["Country"];}
			set {	
				if (value.Length > 15)
					throw new DataException("The maximum length for Country cannot exceed 15.");
				m_DataRow["Country"] =  value;}
		}
		/// <summary> Gets HomePhone 
		/// </summary>
		public string HomePhone
		{
			get {return (string)m_DataRow["HomePhone"];}
			set {	
				if (value.Length > 24)
					throw new DataException("The maximum length for HomePhone cannot exceed 24.");
				m_DataRow["HomePhone"] =  value;}
		}
		/// <summary> Gets Extension 
		/// </summary>
		public string Extension
		{
			get {return (string)m_DataRow["Extension"];}
			set {	
				if (value.Length > 4)
					throw new DataException("The maximum length for Extension cannot exceed 4.");
				m_DataRow["Extension"] =  value;}
		}
		/// <summary> Gets Photo 
		/// </summary>
		public byte[] Photo
		{
			get {return (byte[])m_DataRow["Photo"];}
			set {m_DataRow["Photo"] =  value;}
		}
		/// <summary> Gets Notes 
		/// </summary>
		public string Notes
		{
			get {return (string)m_DataRow["Notes"];}
			set {	
				// The limit is 2^30 - 1 characters.
				if (value.Length > 1073741823)
					throw new DataException("The maximum length for Notes cannot exceed 1073741823.");
				m_DataRow["Notes"] =  value;}
		}
		/// <summary> Gets ReportsTo 
		/// </summary>
		public Int32 ReportsTo
		{
			get {return (Int32)m_DataRow["ReportsTo"];}
			set {m_DataRow["ReportsTo"] =  value;}
		}
		/// <summary> Gets PhotoPath 
		/// </summary>
		public string PhotoPath
		{
			get {return (string)m_DataRow["PhotoPath"];}
			set {	
				if (value.Length > 255)
					throw new DataException("The maximum length for PhotoPath cannot exceed 255.");
				m_DataRow["PhotoPath"] =  value;}
		}
		/// <summary> Gets subordinate OrdersCollection 
		/// </summary>
		public OrdersCollection OrdersCollection
		{
			get 
			{
				OrdersCollection collection = null;

				// Do we already have a valid subordinate collection
				for (int index = 0; index < m_ActiveCollections.Count; index++)
				{
					if (m_ActiveCollections[index].GetType() == typeof(OrdersCollection))
					{
						collection = (OrdersCollection)m_ActiveCollections[index];
						break;
					}
				}

				// If not, create one
				if (collection == null)
				{
					OrdersItem item = new OrdersItem();

					// Load any primary key values
					foreach (DataRelation relation in item.Collection.BaseTable.ParentRelations)
					{
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName)
						{
							for (int index = 0; index < relation.ChildColumns.Length; index ++)
							{
								DataColumn parent = relation.ParentColumns[index];
								DataColumn child = relation.ChildColumns[index];

								item.DataRow[child] = this.DataRow[parent.ColumnName];
							}
						}
					}

					// Loads the matching child rows based on the prepared item.
					collection = new OrdersCollection(item.Collection);

					// Merge any new items together (may have been new'ed alreay)
					for (int index = 0; index < collection.Items.Count; index++)
						MergeHelper.Merge(collection[index], m_Collection.DataSet);

					// Rebinds the collection to the table inside this item's DataSet, so saves and
					// relations operate on the shared set rather than on the temporary one.
					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					// Each item added later to this collection gets this employee registered as an
					// active parent.
					collection.ItemAdded += new ItemAddedDelegate(this.CollectionItemAdded);
					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}
		/// <summary> Gets subordinate EmployeeTerritoriesCollection 
		/// </summary>
		public EmployeeTerritoriesCollection EmployeeTerritoriesCollection
		{
			get 
			{
				EmployeeTerritoriesCollection collection = null;

				// Do we already have a valid subordinate collection
				for (int index = 0; index < m_ActiveCollections.Count; index++)
				{
					if (m_ActiveCollections[index].GetType() == typeof(EmployeeTerritoriesCollection))
					{
						collection = (EmployeeTerritoriesCollection)m_ActiveCollections[index];
						break;
					}
				}

				// If not, create one
				if (collection == null)
				{
					EmployeeTerritoriesItem item = new EmployeeTerritoriesItem();

					// Load any primary key values
					foreach (DataRelation relation in item.Collection.BaseTable.ParentRelations)
					{
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName)
						{
							for (int index = 0; index < relation.ChildColumns.Length; index ++)
							{
								DataColumn parent = relation.ParentColumns[index];
								DataColumn child = relation.ChildColumns[index];

								item.DataRow[child] = this.DataRow[parent.ColumnName];
							}
						}
					}

					collection = new EmployeeTerritoriesCollection(item.Collection);

					// Merge any new items together (may have been new'ed alreay)
					for (int index = 0; index < collection.Items.Count; index++)
						MergeHelper.Merge(collection[index], m_Collection.DataSet);

					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					collection.ItemAdded += new ItemAddedDelegate(this.CollectionItemAdded);
					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}
		/// <summary> Gets subordinate EmployeesCollection 
		/// </summary>
		public EmployeesCollection EmployeesCollection
		{
			get 
			{
				EmployeesCollection collection = null;

				// Do we already have a valid subordinate collection
				for (int index = 0; index < m_ActiveCollections.Count; index++)
				{
					if (m_ActiveCollections[index].GetType() == typeof(EmployeesCollection))
					{
						collection = (EmployeesCollection)m_ActiveCollections[index];
						break;
					}
				}

				// If not, create one
				if (collection == null)
				{
					EmployeesItem item = new EmployeesItem();

					// Load any primary key values
					foreach (DataRelation relation in item.Collection.BaseTable.ParentRelations)
					{
						if (relation.ParentTable.TableName == this.DataRow.Table.TableName)
						{
							for (int index = 0; index < relation.ChildColumns.Length; index ++)
							{
								DataColumn parent = relation.ParentColumns[index];
								DataColumn child = relation.ChildColumns[index];

								item.DataRow[child] = this.DataRow[parent.ColumnName];
							}
						}
					}

					collection = new EmployeesCollection(item.Collection);

					// Merge any new items together (may have been new'ed alreay)
					for (int index = 0; index < collection.Items.Count; index++)
						MergeHelper.Merge(collection[index], m_Collection.DataSet);

					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					collection.ItemAdded += new ItemAddedDelegate(this.CollectionItemAdded);
					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}
		/// <summary> Gets/sets ParentEmployeesItem 
		/// </summary>
		/// <remarks>
		/// Assigning null to this property will release the parent object without actually deleting it.
		/// If you would like to delete the parent object, call Delete on that object directly.
		/// </remarks>
		public EmployeesItem ParentEmployeesItem
		{
			get 
			{
				EmployeesItem item = null;

				// Do we already have a valid parent item
				for (int index = 0; index < m_ActiveParents.Count; index++)
				{
					if (m_ActiveParents[index].GetType() == typeof(EmployeesItem))
					{
						item = (EmployeesItem)m_ActiveParents[index];
						break;
					}
				}

				// If not then create one
				if (item == null)
				{
					item = new EmployeesItem();
					
					// Load primary key values
					DataRelation relation = m_Collection.DataSet.Relations["EmployeesEmployeeIDEmployeesReportsTo"];
					// Looks for the manager row already present in the shared DataSet before going
					// to the database.
					DataRow row = m_DataRow.GetParentRow(relation);

					// Was there a valid parent row in the DataSet, if not create one
					if (row == null)
					{
						// Copies this row's ReportsTo value into the blank item's EmployeeID, so
						// the searching constructor looks up that manager.
						for (int index = 0; index < relation.ParentColumns.Length; index++)
							item.DataRow[relation.ParentColumns[index].ColumnName] = 
								m_DataRow[relation.ChildColumns[index].ColumnName];
						
						// Now synch, if the parent record exists then load them otherwise new the record
						EmployeesItem found = new EmployeesItem(item);
						// When no single manager is found, the new employee that holds this row's
						// ReportsTo stands in as the parent.
						if (found.IsValid)
							item = found;

						// Merge any new (may have already been new'ed)
						MergeHelper.Merge(item, m_Collection.DataSet);

						// Sync parent collection and child collection
						for (int index = 0; index < relation.ChildColumns.Length; index ++)
						{
							DataColumn parent = relation.ParentColumns[index];
							DataColumn child = relation.ChildColumns[index];

							m_DataRow[child] = item.DataRow[parent.ColumnName];
						}
					}
					else
					{
						// Instead just replace the local row with the row from the DataSet
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = row;
					}

					// Set to uniform collection/dataset
					item.Collection.DataSet = m_Collection.DataSet;

					// Prevents the same parent instance from being listed twice.
					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}

				return item;
			}
			set
			{
				// Null is rejected with an exception instead of clearing ReportsTo; use
				// ReportsToSetNull to detach.
				if (value != null)
				{
					EmployeesItem item = value;

					// Release any old instances
					for (int index = 0; index < m_ActiveParents.Count; index++)
					{
						// Drops only the first cached parent of the same type before the new one
						// is added.
						if (m_ActiveParents[index].GetType() == item.GetType())
						{
							m_ActiveParents.RemoveAt(index);
							break;
						}
					}

					// Adding this item to the new manager's direct-report collection is what links
					// the two; ReportsTo is not set here directly.
					item.EmployeesCollection.Add(this);

					if (m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}
				else
					throw new Exception("Can not assign ParentEmployeesItem to null.");
			}
		}

		//=========================================================================
		// Public properties
		//=========================================================================
		/// <summary> Gets/sets filter
		/// </summary>
		public string Filter
		{
			get { return m_Collection.Filter; }
			set { m_Collection.Filter = value; }
		}

		//=========================================================================
		// Is Null methods
		//=========================================================================

		/// <summary> Checks if EmployeeID is set to null 
		/// </summary>
		public bool EmployeeIDIsNull()
		{
			return m_DataRow.IsNull("EmployeeID");
		}

		/// <summary> Checks if LastName is set to null 
		/// </summary>
		public bool LastNameIsNull()
		{
			return m_DataRow.IsNull("LastName");
		}

		/// <summary> Checks if FirstName is set to null 
		/// </summary>
		public bool FirstNameIsNull()
		{
			return m_DataRow.IsNull("FirstName");
		}

		/// <summary> Checks if Title is set to null 
		/// </summary>
		public bool TitleIsNull()
		{
			return m_DataRow.IsNull("Title");
		}
		/// <summary>Sets Title to null 
		/// </summary>
		public void TitleSetNull()
		{
			m_DataRow["Title"] = System.DBNull.Value;
		}

		/// <summary> Checks if TitleOfCourtesy is set to null 
		/// </summary>
		public bool TitleOfCourtesyIsNull()
		{
			return m_DataRow.IsNull("TitleOfCourtesy");
		}
		/// <summary>Sets TitleOfCourtesy to null 
		/// </summary>
		public void TitleOfCourtesySetNull()
		{
			m_DataRow["TitleOfCourtesy"] = System.DBNull.Value;
		}

		/// <summary> Checks if BirthDate is set to null 
		/// </summary>
		public bool BirthDateIsNull()
		{
			return m_DataRow.IsNull("BirthDate");
		}
		/// <summary>Sets BirthDate to null 
		/// </summary>
		public void BirthDateSetNull()
		{
			m_DataRow["BirthDate"] = System.DBNull.Value;
		}

		/// <summary> Checks if HireDate is set to null 
		/// </summary>
		public bool HireDateIsNull()
		{
			return m_DataRow.IsNull("HireDate");
		}
		/// <summary>Sets HireDate to null 
		/// </summary>
		public void HireDateSetNull()
		{
			m_DataRow["HireDate"] = System.DBNull.Value;
		}

		/// <summary> Checks if Address is set to null 
		/// </summary>
		public bool AddressIsNull()
		{
			return m_DataRow.IsNull("Address");
		}
		/// <summary>Sets Address to null 
		/// </summary>
		public void AddressSetNull()
		{
			m_DataRow["Address"] = System.DBNull.Value;
		}

		/// <summary> Checks if City is set to null 
		/// </summary>
		public bool CityIsNull()
		{
			return m_DataRow.IsNull("City");
		}
		/// <summary>Sets City to null 
		/// </summary>
		public void CitySetNull()
		{
			m_DataRow["City"] = System.DBNull.Value;
		}

		/// <summary> Checks if Region is set to null 
		/// </summary>
		public bool RegionIsNull()
		{
			return m_DataRow.IsNull("Region");
		}
		/// <summary>Sets Region to null 
		/// </summary>
		public void RegionSetNull()
		{
			m_DataRow["Region"] = System.DBNull.Value;
		}

		/// <summary> Checks if PostalCode is set to null 
		/// </summary>
		public bool PostalCodeIsNull()
		{
			return m_DataRow.IsNull("PostalCode");
		}
		/// <summary>Sets PostalCode to null 
		/// </summary>
		public void PostalCodeSetNull()
		{
			m_DataRow["PostalCode"] = System.DBNull.Value;
		}

		/// <summary> Checks if Country is set to null 
		/// </summary>
		public bool CountryIsNull()
		{
			return m_DataRow.IsNull("Country");
		}
		/// <summary>Sets Country to null 
		/// </summary>
		public void CountrySetNull()
		{
			m_DataRow["Country"] = System.DBNull.Value;
		}

		/// <summary> Checks if HomePhone is set to null 
		/// </summary>
		public bool HomePhoneIsNull()
		{
			return m_DataRow.IsNull("HomePhone");
		}
		/// <summary>Sets HomePhone to null 
		/// </summary>
		public void HomePhoneSetNull()
		{
			m_DataRow["HomePhone"] = System.DBNull.Value;
		}

		/// <summary> Checks if Extension is set to null 
		/// </summary>
		public bool ExtensionIsNull()
		{
			return m_DataRow.IsNull("Extension");
		}
		/// <summary>Sets Extension to null 
		/// </summary>
		public void ExtensionSetNull()
		{
			m_DataRow["Extension"] = System.DBNull.Value;
		}

		/// <summary> Checks if Photo is set to null 
		/// </summary>
		public bool PhotoIsNull()
		{
			return m_DataRow.IsNull("Photo");
		}
		/// <summary>Sets Photo to null 
		/// </summary>
		public void PhotoSetNull()
		{
			m_DataRow["Photo"] = System.DBNull.Value;
		}

		/// <summary> Checks if Notes is set to null 
		/// </summary>
		public bool NotesIsNull()
		{
			return m_DataRow.IsNull("Notes");
		}
		/// <summary>Sets Notes to null 
		/// </summary>
		public void NotesSetNull()
		{
			m_DataRow["Notes"] = System.DBNull.Value;
		}

		/// <summary> Checks if ReportsTo is set to null 
		/// </summary>
		public bool ReportsToIsNull()
		{
			return m_DataRow.IsNull("ReportsTo");
		}
		/// <summary>Sets ReportsTo to null 
		/// </summary>
		public void ReportsToSetNull()
		{
			m_DataRow["ReportsTo"] = System.DBNull.Value;
		}

		/// <summary> Checks if PhotoPath is set to null 
		/// </summary>
		public bool PhotoPathIsNull()
		{
			return m_DataRow.IsNull("PhotoPath");
		}
		/// <summary>Sets PhotoPath to null 
		/// </summary>
		public void PhotoPathSetNull()
		{
			m_DataRow["PhotoPath"] = System.DBNull.Value;
		}

		//=========================================================================
		// Persistence methods
		//=========================================================================
		/// <summary> Saves any changes to the underlying database 
		/// </summary>
		public void Save(bool cascade) 
		{
			DataAccessHelper.Save(this, cascade);
		}
		/// <summary> Deletes this record from the database
		/// </summary>
		public void Delete(bool cascade)
		{
			// Order matters: the row is marked deleted first so that Save sends a delete. The row
			// reference is cleared afterwards, and from then on IsValid is false and the field
			// members cannot be used.
			m_DataRow.Delete();
			DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}
		/// <summary> Selects any new changes from the database
		/// </summary>
		public void Select()
		{
			// This is used primarily for synchronization

			EmployeesItem refresh = new EmployeesItem(this); 
			
			// The refresh item is built before the caches are cleared and the local row is
			// removed, because the search uses this item's current values.
			if (!refresh.IsValid)
				throw new Exception("A single " + this.GetType().Name + " was not found that matched the search criteria.");
			ActiveParents.Clear();
			ActiveCollections.Clear();

			// The stale row is removed before the merge so the refreshed row does not sit beside
			// it in the table.
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = MergeHelper.Merge(refresh, m_Collection.DataSet);
		}

		//=========================================================================
		// *Internal* methods accessible from within the DIALOG Framework
		//=========================================================================

		/// <summary> Gets collection
		///	A collection that represents an employees item and its childern
		/// </summary>
   internal EmployeesCollection Collection
		{
			get	{return m_Collection;}
		}
		
		/// <summary> Gets/sets the data row.
		///	The row that holds the values of this employees item
		/// </summary>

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
	
		/// <summary> Gets all active collections
		/// 	A collection of active collections
		/// </summary>

		internal ArrayList ActiveCollections
		{
			get	{return m_ActiveCollections;}
		}
		
		/// <summary> Gets all active parents
		/// return: A collection of active parents
		/// </summary>

		internal ArrayList ActiveParents
		{
			get	{return m_ActiveParents;}
		}
	
		/// <summary> Gets the index
		/// 	returns: The position of this item in its collection
		/// </summary>

		internal int Index 
		{
			get { return m_Collection.IndexOf(this); }
		}

		/// <summary> Creates a copy of the data set structure holding this row and its child rows
		/// </summary>

		internal DataSet GetDataSet() 
		{	
			// Clone copies the schema only, not the data. Rows are then imported with their row
			// state, so added, modified and deleted states carry over for saving.
			DataSet ds = m_Collection.DataSet.Clone();

			ds.Tables["Employees"].ImportRow(m_DataRow);
			DataRow[] childRows;
			childRows = m_DataRow.GetChildRows("EmployeesEmployeeIDOrdersEmployeeID");
			for (int index = 0; index < childRows.Length; index ++)
				ds.Tables["Orders"].ImportRow(childRows[index]);
			childRows = m_DataRow.GetChildRows("EmployeesEmployeeIDEmployeeTerritoriesEmployeeID");
			for (int index = 0; index < childRows.Length; index ++)
				ds.Tables["EmployeeTerritories"].ImportRow(childRows[index]);
			// Direct reports go into the same Employees table as this row, so the returned set can
			// contain several employee rows.
			childRows = m_DataRow.GetChildRows("EmployeesEmployeeIDEmployeesReportsTo");
			for (int index = 0; index < childRows.Length; index ++)
				ds.Tables["Employees"].ImportRow(childRows[index]);
					
			return ds;
		}

		//=========================================================================
		// *Private* methods not accessible from within the DIALOG Framework
		//=========================================================================
		private void Init()
		{
			// Fresh caches for items built on a new or given row; the searching constructor skips
			// this.
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();

			m_Collection.Items.Add(this);
		}

		//=========================================================================
		// Events
		//=========================================================================
		private void CollectionItemAdded(IDataItem item)
		{
			// Avoids registering the same parent twice when an item is added more than once.
			if (item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		
		#region IDataItem Members

		IDataCollection IDataItem.Collection
		{
			get
			{
				return this.Collection;
			}
		}

		DataRow IDataItem.DataRow
		{
			get
			{
				return this.DataRow;
			}
			set
			{
				this.DataRow = value;
			}
		}

		ArrayList IDataItem.ActiveCollections
		{
			get
			{
				return this.ActiveCollections;
			}
		}

		ArrayList IDataItem.ActiveParents
		{
			get
			{
				return this.ActiveParents;
			}
		}

		#endregion
	}
}
