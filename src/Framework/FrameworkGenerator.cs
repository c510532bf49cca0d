/*
 * Reads the schema of a SQL Server database through INFORMATION_SCHEMA and writes C# source for a
 * typed data framework over it. BuildDataFramework first caches, in three fields, every base
 * table's columns, its primary key columns and all foreign key column pairs, using one connection.
 * It then closes the connection and generates text from that cache alone. For each table,
 * BuildCollection emits a CollectionBase class whose Init builds a DataSet of the table, its
 * directly related tables and their relations. BuildItem emits an item class with typed
 * properties, parent and child navigation and DataSet export. Schema-derived lines are placed
 * between fixed template strings whose $Table$, $Name$, $Row$, $Child$, $Parent$, $Property$ and
 * $Relation$ placeholders are filled by string replacement.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace DIALOG.Framework
{
	/// <summary>
	/// Writes the collection and item classes of every table of a database, from the database's own
	/// schema, into one file named after the database.
	/// </summary>
	public class FrameworkGenerator
	{
		/// <summary>
		/// Passed to SqlConnection unchanged; the database it selects is the one whose schema is
		/// read and whose name becomes the output file name.
		/// </summary>
		private string m_ConnectionString;
		/// <summary>
		/// Combined with the database name to form the output path; the folder has to exist
		/// already, since File.WriteAllText does not create folders.
		/// </summary>
		private string m_SaveFolder;
		/// <summary>
		/// The server chosen by the caller; the Provider enum has SQLServer as its only member.
		/// </summary>
		private Provider m_Provider;

		// The schema of the database: the columns and the primary key columns of each table, and
		// every foreign key as {child table, child column, parent table, parent column}.
		private Hashtable m_Columns = new Hashtable();
		/// <summary>
		/// Keyed by table name like m_Columns; each value is an ArrayList of that table's primary
		/// key column names in key order, empty for a table without a primary key.
		/// </summary>
		private Hashtable m_Keys = new Hashtable();
		/// <summary>
		/// Stays null until BuildDataFramework reads it, so ForeignKeys, BuildCollection and
		/// BuildItem depend on that read having run first.
		/// </summary>
		private ArrayList m_ForeignKeys;

		#region Construction

		/// <summary>Initializes a new instance.</summary>
		/// <param name="connectionString">The connection string of the database.</param>
		/// <param name="saveFolder">The folder the file is written to.</param>
		/// <param name="provider">The database server.</param>
		public FrameworkGenerator(string connectionString, string saveFolder, Provider provider)
		{
			// No argument is checked here; a bad connection string or folder only fails when
			// BuildDataFramework opens the connection or writes the file.
			m_ConnectionString = connectionString;
			m_SaveFolder = saveFolder;
			m_Provider = provider;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Reads the schema of the database and writes an XCollection and an XItem class for every
		/// table into saveFolder, in a file named after the database.
		/// </summary>
		public void BuildDataFramework()
		{
			// Each element is an object[] from Query whose index 0 is the table name.
			ArrayList tables;
			// Taken from the open connection, so it names the database the connection string
			// actually selects.
			string database;

			// All schema queries share this single connection, which is closed before generation
			// starts, so the text building below works from the cached fields only.
			using(SqlConnection connection = new SqlConnection(m_ConnectionString))
			{
				connection.Open();
				database = connection.Database;
				tables = Query(connection, TablesQuery, null);
				// Each table costs two more queries: one for its columns in declaration order and
				// one for its primary key columns.
				foreach(object[] table in tables)
				{
					// Stored as the raw row list; BuildTable and BuildItem read column[0] name,
					// [1] data type, [2] IS_NULLABLE, [3] maximum length and [4] the identity
					// flag.
					m_Columns[table[0]] = Query(connection, ColumnsQuery, (string)table[0]);
					ArrayList keys = new ArrayList();
					// Only the column name of each key row is kept, so keys.Contains can later
					// test a column name directly.
					foreach(object[] key in Query(connection, KeysQuery, (string)table[0]))
						keys.Add(key[0]);
					m_Keys[table[0]] = keys;
				}
				// Read once for the whole database; ForeignKeys filters this list per table
				// instead of querying again.
				m_ForeignKeys = Query(connection, ForeignKeysQuery, null);
			}

			// FileHead opens the DIALOG namespace that the closing brace appended after the loop
			// ends.
			StringBuilder code = new StringBuilder(FileHead);
			foreach(object[] table in tables)
			{
				// The "#endregion" appended after each class closes the "#region" that
				// CollectionHead and ItemHead open; every table's collection class is written
				// before its item class.
				code.Append(BuildCollection((string)table[0]) + "\t#endregion\n\n");
				code.Append(BuildItem((string)table[0]) + "\t#endregion\n\n");
			}
			code.Append("}\n");

			// The file name is the database name followed by "_C_.cs", so a database named Shop
			// gives Shop_C_.cs; an existing file of that name is overwritten. An unsupported data
			// type throws in TypeOf during generation above, and then no file is written.
			File.WriteAllText(Path.Combine(m_SaveFolder, database + "_C_.cs"), code.ToString());
		}

		#endregion

		#region Schema

		/// <summary>
		/// Only base tables, so views get no classes; ordering by name fixes the order of the
		/// classes in the generated file.
		/// </summary>
		private const string TablesQuery = "select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_TYPE = 'BASE TABLE' order by TABLE_NAME";

		/// <summary>
		/// Row layout: name, data type, "YES"/"NO" nullability, character maximum length (null for
		/// non-character types) and COLUMNPROPERTY's IsIdentity flag, 1 for an identity column;
		/// rows come in declaration order.
		/// </summary>
		private const string ColumnsQuery = "select COLUMN_NAME, DATA_TYPE, IS_NULLABLE, CHARACTER_MAXIMUM_LENGTH, " +
			"COLUMNPROPERTY(OBJECT_ID(TABLE_NAME), COLUMN_NAME, 'IsIdentity') from INFORMATION_SCHEMA.COLUMNS " +
			"where TABLE_NAME = @table order by ORDINAL_POSITION";

		/// <summary>
		/// Joins each primary key constraint to its columns and orders them by position within the
		/// key, so a composite key keeps its column order.
		/// </summary>
		private const string KeysQuery = "select k.COLUMN_NAME from INFORMATION_SCHEMA.TABLE_CONSTRAINTS c " +
			"join INFORMATION_SCHEMA.KEY_COLUMN_USAGE k on k.CONSTRAINT_NAME = c.CONSTRAINT_NAME and k.TABLE_NAME = c.TABLE_NAME " +
			"where c.CONSTRAINT_TYPE = 'PRIMARY KEY' and c.TABLE_NAME = @table order by k.ORDINAL_POSITION";

		/// <summary>
		/// Returns one row per column pair of each foreign key as {child table, child column,
		/// parent table, parent column}, pairing columns by equal ORDINAL_POSITION; a two-column
		/// foreign key thus gives two rows.
		/// </summary>
		private const string ForeignKeysQuery = "select fk.TABLE_NAME, fkc.COLUMN_NAME, pk.TABLE_NAME, pkc.COLUMN_NAME " +
			"from INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS r " +
			"join INFORMATION_SCHEMA.TABLE_CONSTRAINTS fk on fk.CONSTRAINT_NAME = r.CONSTRAINT_NAME " +
			"join INFORMATION_SCHEMA.TABLE_CONSTRAINTS pk on pk.CONSTRAINT_NAME = r.UNIQUE_CONSTRAINT_NAME " +
			"join INFORMATION_SCHEMA.KEY_COLUMN_USAGE fkc on fkc.CONSTRAINT_NAME = r.CONSTRAINT_NAME " +
			"join INFORMATION_SCHEMA.KEY_COLUMN_USAGE pkc on pkc.CONSTRAINT_NAME = r.UNIQUE_CONSTRAINT_NAME and pkc.ORDINAL_POSITION = fkc.ORDINAL_POSITION " +
			"order by fk.TABLE_NAME, pk.TABLE_NAME, fkc.COLUMN_NAME";

		// The .NET type and the C# type of each SQL Server data type.
		private static readonly string[,] Types = {
			{"int", "System.Int32", "int"}, {"smallint", "System.Int16", "short"}, {"tinyint", "System.Byte", "byte"},
			{"bigint", "System.Int64", "long"}, {"bit", "System.Boolean", "bool"}, {"money", "System.Decimal", "decimal"},
			{"smallmoney", "System.Decimal", "decimal"}, {"decimal", "System.Decimal", "decimal"}, {"numeric", "System.Decimal", "decimal"},
			{"real", "System.Single", "float"}, {"float", "System.Double", "double"}, {"datetime", "System.DateTime", "DateTime"},
			{"smalldatetime", "System.DateTime", "DateTime"}, {"nvarchar", "System.String", "string"}, {"nchar", "System.String", "string"},
			{"varchar", "System.String", "string"}, {"char", "System.String", "string"}, {"ntext", "System.String", "string"},
			{"text", "System.String", "string"}, {"image", "System.Byte[]", "byte[]"}, {"varbinary", "System.Byte[]", "byte[]"},
			{"binary", "System.Byte[]", "byte[]"}, {"uniqueidentifier", "System.Guid", "Guid"}};

		/// <summary>Runs the query, with the table name as @table, and returns its rows.</summary>
		private static ArrayList Query(SqlConnection connection, string query, string table)
		{
			// Each row is an object[] as wide as the reader's field count; SQL nulls arrive as
			// DBNull.Value.
			ArrayList rows = new ArrayList();
			SqlCommand command = new SqlCommand(query, connection);
			// A null table means the query has no @table parameter; the tables and foreign key
			// queries are run this way.
			if(table != null)
				command.Parameters.AddWithValue("@table", table);

			// The reader is disposed after the loop; GetValues copies every field into the array,
			// so the rows stay usable afterwards.
			using(IDataReader reader = command.ExecuteReader())
				while(reader.Read())
				{
					object[] values = new object[reader.FieldCount];
					reader.GetValues(values);
					rows.Add(values);
				}
			return rows;
		}

		/// <summary>The .NET type (index 1) or the C# type (index 2) of a SQL Server data type.</summary>
		private static string TypeOf(string dataType, int index)
		{
			// Linear search by exact, case-sensitive match on the first column: "smallint" with
			// index 1 gives "System.Int16", with index 2 "short".
			for(int i=0; i<Types.GetLength(0); i++)
				if(Types[i, 0] == dataType)
					return Types[i, index];
			// Any SQL type missing from Types, such as xml, stops generation with this exception.
			throw new DataException("The data type " + dataType + " is not supported.");
		}

		/// <summary>The foreign keys whose table at the index (0 child, 2 parent) is the table.</summary>
		private ArrayList ForeignKeys(string table, int index)
		{
			// A new list on each call, so callers may add to it without changing m_ForeignKeys;
			// its elements are the same object[] instances, which lets reference comparison detect
			// duplicates.
			ArrayList foreignKeys = new ArrayList();
			// Index 2 selects foreign keys that point at the table (its children), index 0 those
			// declared on it (its parents); a self-referencing key matches both.
			foreach(object[] foreignKey in m_ForeignKeys)
				if((string)foreignKey[index] == table)
					foreignKeys.Add(foreignKey);
			return foreignKeys;
		}

		private static string ClassName(string table)
		{
			// Only spaces are removed: "Order Details" becomes OrderDetails; any other character
			// stays in the class name.
			return table.Replace(" ", "");
		}

		private static string RelationName(object[] foreignKey)
		{
			// Parent class, parent column, child class, child column: Orders.CustomerID
			// referencing Customers.ID gives CustomersIDOrdersCustomerID. The same name is emitted
			// for the DataRelation and for the lookups by relation name in the item code, so both
			// must be built here.
			return ClassName((string)foreignKey[2]) + foreignKey[3] + ClassName((string)foreignKey[0]) + foreignKey[1];
		}

		#endregion

		#region Collection

		private string BuildCollection(string table)
		{
			// The collection's table, then the tables that reference it, then those it references.
			ArrayList tables = new ArrayList();
			// The collection's own table comes first because BuildTable makes the first table
			// m_BaseTable.
			tables.Add(table);
			// Contains compares strings by value, so a table linked by several keys, or the table
			// itself in a self-reference, is added once.
			foreach(object[] foreignKey in ForeignKeys(table, 2))
				if(!tables.Contains(foreignKey[0]))
					tables.Add(foreignKey[0]);
			foreach(object[] foreignKey in ForeignKeys(table, 0))
				if(!tables.Contains(foreignKey[2]))
					tables.Add(foreignKey[2]);

			// CollectionHead ends inside the generated Init method, so the table setup lines are
			// written into its body.
			StringBuilder code = new StringBuilder(Names(CollectionHead, table));
			// Only i == 0 is first, which makes that table's code declare the shared locals that
			// later tables reuse.
			for(int i=0; i<tables.Count; i++)
				code.Append(BuildTable((string)tables[i], i == 0));

			// Closes the "DataSet & Table Setup" region; relations are added after all tables
			// because a DataRelation needs the columns of both its tables.
			code.Append("\t\t\t#endregion\n\t\t\t#region DataSet Relations\n\n");
			ArrayList relations = ForeignKeys(table, 2);
			// Contains on object[] compares references; a self-referencing foreign key row is the
			// same instance in both lists and is therefore added once.
			foreach(object[] foreignKey in ForeignKeys(table, 0))
				if(!relations.Contains(foreignKey))
					relations.Add(foreignKey);
			// Each relation links parent column [3] of table [2] to child column [1] of table [0],
			// under the name RelationName gives.
			foreach(object[] foreignKey in relations)
				code.Append("\t\t\tm_DataSet.Relations.Add(new DataRelation(\"" + RelationName(foreignKey) + "\", m_DataSet.Tables[\"" + foreignKey[2] + "\"].Columns[\"" + foreignKey[3] +
					"\"], m_DataSet.Tables[\"" + foreignKey[0] + "\"].Columns[\"" + foreignKey[1] + "\"]));\n");

			// CollectionTail closes the relations region and Init, and turns constraint
			// enforcement off in the generated DataSet.
			code.Append(Names(CollectionTail, table));
			return code.ToString();
		}

		private string BuildTable(string table, bool first)
		{
			StringBuilder code = new StringBuilder();
			// The cached key column names of the table; used to mark key columns and to fill the
			// PrimaryKey array.
			ArrayList keys = (ArrayList)m_Keys[table];

			code.Append("\t\t\tm_DataSet.Tables.Add(\"" + table + "\");\n");
			// The first table's code declares the locals primaryKeyColumns and newColumn; later
			// tables only reassign them, since a second declaration in the same generated method
			// would not compile.
			if(first)
				code.Append("\t\t\tm_BaseTable = m_DataSet.Tables[\"" + table + "\"];\n\n\t\t\t//ArrayList used to build up primary key columns.\n" +
					"\t\t\tArrayList primaryKeyColumns = new ArrayList();\n\n\t\t\tDataColumn newColumn;\n\n");
			else
				code.Append("\n\t\t\t//ArrayList used to build up primary key columns.\n\t\t\tprimaryKeyColumns = new ArrayList();\n\n");

			foreach(object[] column in (ArrayList)m_Columns[table])
			{
				// A column counts as a key column when its name is in the table's primary key
				// list.
				bool key = keys.Contains(column[0]);
				// Both forms construct a System.Data.DataColumn; only the spelling of the type
				// differs between key and other columns.
				code.Append(key ? "\t\t\tnewColumn = new DataColumn();\n" : "\t\t\tnewColumn = new System.Data.DataColumn();\n");
				code.Append("\t\t\tnewColumn.ColumnName = \"" + column[0] + "\";\n");
				// The .NET type name is written as a string and resolved by Type.GetType in the
				// generated code, e.g. "System.Int32" for int.
				code.Append("\t\t\tnewColumn.DataType = Type.GetType(\"" + TypeOf((string)column[1], 1) + "\");\n");
				// An identity column counts down from -1 in the DataSet, so rows added there get
				// -1, -2 and so on.
				if(Convert.ToInt32(column[4]) == 1)
					code.Append("\t\t\tnewColumn.AutoIncrement = true;\n\t\t\tnewColumn.AutoIncrementSeed = -1;\n\t\t\tnewColumn.AutoIncrementStep = -1;\n");
				// Key columns are always non-null and unique in the DataSet, whatever IS_NULLABLE
				// says; other columns copy IS_NULLABLE, where only "YES" allows nulls.
				if(key)
					code.Append("\t\t\tnewColumn.Unique = true;\n\t\t\tnewColumn.AllowDBNull = false;\n\t\t\tprimaryKeyColumns.Add(newColumn);\n");
				else
					code.Append("\t\t\tnewColumn.AllowDBNull = " + ((string)column[2] == "YES" ? "true" : "false") + ";\n");
				code.Append("\t\t\tm_DataSet.Tables[\"" + table + "\"].Columns.Add(newColumn);\n\n");
			}

			// As with the locals in the first-table branch, only the first table declares the
			// dataColumns array type. A table without primary key columns gets an empty
			// PrimaryKey.
			code.Append("\t\t\t//Set the primary key columns.\n\t\t\t" + (first ? "DataColumn[] " : "") + "dataColumns = new DataColumn[primaryKeyColumns.Count];\n" +
				"\t\t\tprimaryKeyColumns.CopyTo(dataColumns); \n\t\t\tm_DataSet.Tables[\"" + table + "\"].PrimaryKey = dataColumns;\n\n");
			return code.ToString();
		}

		#endregion

		#region Item

		/// <summary>
		/// The item class text is built in a fixed order: ItemHead, column properties, child
		/// collection and parent item properties, ItemMiddle, IsNull methods, ItemMethods, the
		/// child-row export lines and ItemTail.
		/// </summary>
		private string BuildItem(string table)
		{
			ArrayList columns = (ArrayList)m_Columns[table];
			StringBuilder code = new StringBuilder(Names(ItemHead, table));

			foreach(object[] column in columns)
			{
				string name = (string)column[0];
				// Index 2 selects the C# type name, e.g. "bit" gives bool.
				string type = TypeOf((string)column[1], 2);
				// Each property takes the column name unchanged and the C# type from Types.
				code.Append("\t\t///<value>Represents a value in the database.</value>\n\t\tpublic " + type + " " + name + " \n\t\t{\n");
				code.Append("\t\t\tget {return (" + type + ")m_DataRow[\"" + name + "\"]; }\n\t\t\tset \n\t\t\t{\n");
				// String setters check the column's character maximum length: for nvarchar(50) the
				// code tests value.Length > 50 and throws DataException.
				if(type == "string")
					code.Append("\t\t\t\tif(value.Length > " + column[3] + ")\n\t\t\t\t\tthrow new DataException(\"The maximum length for " + name +
						" cannot exceed " + column[3] + ".\");\n\t\t\t\t\n");
				code.Append("\t\t\t\tm_DataRow[\"" + name + "\"] = value;\n\t\t\t}\n\t\t}\n\n");
			}

			// One child collection property per foreign key that references this table, named
			// after the child class, e.g. OrdersCollection on a Customers item.
			foreach(object[] foreignKey in ForeignKeys(table, 2))
				code.Append(ChildCollection.Replace("$Child$", ClassName((string)foreignKey[0])));

			foreach(object[] foreignKey in ForeignKeys(table, 0))
			{
				// The parent class name; the property's type is this name plus "Item".
				string parent = ClassName((string)foreignKey[2]);
				// A table that references itself names its parent item after the parent role.
				string property = ((string)foreignKey[2] == table ? "Parent" : "") + parent + "Item";
				// For a self-reference the prefix avoids a property named like its enclosing
				// class, which C# does not allow: Employees referencing itself gives
				// ParentEmployeesItem inside EmployeesItem. Names fills $Name$ in the setter's
				// call to the parent's child collection property, and the relation name lets the
				// getter find the DataRelation BuildCollection added.
				code.Append(Names(ParentItem, table).Replace("$Parent$", parent).Replace("$Property$", property).Replace("$Relation$", RelationName(foreignKey)));
			}

			// ItemMiddle adds the Filter property and closes the properties region.
			code.Append(Names(ItemMiddle, table));

			// One IsNull method per column, since the typed getters cast the row value directly.
			foreach(object[] column in columns)
				code.Append("\t\t/// <summary>Check to see if the underlying value is DBNull.</summary>\n\t\t/// <returns>Returns true if it " + column[0] +
					" is null, false otherwise.</returns>\n\t\tpublic bool " + column[0] + "IsNull()\n\t\t{\n\t\t\treturn m_DataRow.IsNull(\"" + column[0] + "\");\n\t\t}\n\n");

			// ItemMethods ends inside GetDataSet after cloning the collection's DataSet and
			// importing this item's row, so the lines emitted next belong to that method.
			code.Append(Names(ItemMethods, table));

			// Only the first child relation declares childRows; later ones reassign it. With two
			// child keys the second emitted line starts with "childRows = ".
			string declaration = "DataRow[] ";
			foreach(object[] foreignKey in ForeignKeys(table, 2))
			{
				// Each child row reached through the relation is imported into the clone's child
				// table, so the returned DataSet holds this row and its direct children.
				code.Append("\t\t\t" + declaration + "childRows = m_DataRow.GetChildRows(\"" + RelationName(foreignKey) + "\");\n" +
					"\t\t\tfor(int i=0; i<childRows.Length; i++)\n\t\t\t\tdataSet.Tables[\"" + foreignKey[0] + "\"].ImportRow(childRows[i]);\n");
				declaration = "";
			}

			// ItemTail returns the DataSet, closes GetDataSet and adds Init, the item-added
			// handler and the IDataItem members.
			code.Append(Names(ItemTail, table));
			return code.ToString();
		}

		#endregion

		#region Templates

		/// <summary>Fills the names of the table into a template.</summary>
		private static string Names(string template, string table)
		{
			// $Row$ is the class name with a lower-case first letter plus "Row": "Order Details"
			// gives orderDetailsRow, used as a constructor parameter name.
			string name = ClassName(table);
			// $Table$ keeps the raw table name for lookups in DataSet.Tables, while $Name$ is the
			// space-free class name.
			return template.Replace("$Table$", table).Replace("$Name$", name).Replace("$Row$", name.Substring(0, 1).ToLower() + name.Substring(1) + "Row");
		}

		/// <summary>
		/// Opens namespace DIALOG in the generated file, after the usings the generated classes
		/// need.
		/// </summary>
		private const string FileHead = "using System;\nusing System.Collections;\nusing System.Data;\nusing System.Data.SqlClient;\n\nnamespace DIALOG\n{\n";

		/// <summary>
		/// Generated collection text up to the start of Init's table setup region. The collection
		/// derives from CollectionBase, loads rows through the framework's SQL Server helpers
		/// according to Filter, and its OnRemove and OnClear take item rows out of the base table
		/// as items leave the list. Add first copies key values from any parent table holding
		/// exactly one row into the item's row, then merges the item into the collection's DataSet.
		/// </summary>
		private const string CollectionHead = @"	#region $Name$Collection
	public class $Name$Collection : System.Collections.CollectionBase, DIALOG.Framework.IDataCollection
	{
		private  DIALOG.Framework.ItemAddedDelegate m_ItemAddedDelegate;
		private  DataSet m_DataSet;
		private  DataTable m_BaseTable;
		private  DIALOG.Framework.IDataItem m_ParentItem; //IDataItem
		private  string m_Filter;

		#region Construction

		/// <summary>
		/// Initializes a new instance, with an empty DataSet and default values.
		/// </summary>
		public $Name$Collection() {Init();}

		/// <summary>
		/// <para>Initializes a new instance from the specified collection.</para>
		/// <para>If the specified collection is not null then the new collection will contain <see cref=""$Name$Item""/> items matching the filter specified in collection.Filter.</para>
		/// </summary>
		/// <param name=""collection"">Collection to filter this instance on.</param>
		public $Name$Collection($Name$Collection collection) 
		{
			Init();

			if(collection != null)
			{
				string query;
				DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(collection);

				if(collection.Filter == null)
					query = helper.BuildAdHocSelect();
				else
					query = helper.BuildAdHocSelectAll() + "" "" + collection.Filter;

				if(query.Length > 0)
				{
					DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

					for(int i=0; i<BaseTable.Rows.Count; i++)
						this.Add(new $Name$Item(m_BaseTable.Rows[i], this));
				}
			}
		}

		#endregion
		/// <summary>
		/// Contains the WHERE clause specified for this instance.
		/// </summary>
		public string Filter
		{
			get {return m_Filter;}
			set {m_Filter = value;}
		}

		#region Indexers

		/// <summary>Gets the <see cref=""$Name$Item""/> at the specified index.</summary>
		public $Name$Item this[int index] 
		{
			get 
			{
				return ($Name$Item)List[index];  
			}
		}

		#endregion

		#region Public Methods

		/// <summary>Add a new <see cref=""$Name$Item""/>.</summary>
		/// <param name=""item""><see cref=""$Name$Item""/> to add to the collection.</param>
		public int Add($Name$Item item)
		{
			int index = -1;
			if(!this.List.Contains(item))
			{
				foreach(DataRelation r in BaseTable.ParentRelations)
					if(r.ParentTable.Rows.Count == 1)
					foreach(DataRow row in r.ParentTable.Rows)
						for(int i=0; i<r.ParentColumns.Length; i++)
						{
							DataColumn parentColumn = r.ParentColumns[i];
							DataColumn childColumn = r.ChildColumns[i];
							item.DataRow[childColumn.ColumnName]  = row[parentColumn];
						}

				DIALOG.Framework.MergeHelper.Merge(item, m_DataSet);
				index = this.List.Add(item);
				m_ItemAddedDelegate(item);
			}
			else
				index = List.IndexOf(item);

			return index;
		}

		/// <summary>
		/// Checks to see if the collection contains the <see cref=""$Name$Item""/> specified.
		/// </summary>
		/// <param name=""item"">The <see cref=""$Name$Item""/> to check for.</param>
		/// <returns>True if it the item was found, false otherwise.</returns>
		public bool Contains($Name$Item item)
		{
			return this.List.Contains(item);
		}

		/// <summary>
		/// Returns the index of the specified <see cref=""$Name$Item""/>. 
		/// </summary>
		/// <param name=""item"">The <see cref=""$Name$Item""/> to return the index of.</param>
		/// <returns>The index if it was found, -1 otherwise.</returns>
		public int IndexOf($Name$Item item)
		{
			return this.List.IndexOf(item);
		}

		/// <summary>Remove the specified <see cref=""$Name$Item""/> from this instance.</summary>
		/// <param name=""item""><see cref=""$Name$Item""/> to remove.</param>
		public void Remove($Name$Item item)
		{
			this.List.Remove(item);
		}

		/// <summary>
		/// Creates a new <see cref=""$Name$Item""/>.
		/// </summary>
		public $Name$Item New$Name$Item()
		{
			$Name$Item item = new $Name$Item();
			Add(item);
			return item;
		}

		/// <summary>
		/// <para>Saves changes to this instance, optionally cascading changes to child and parent items.</para>
		/// <para>When cascading, this instance would be checked to see what other collections it is a member of as the child.  If it were a member, then all parent collections would be saved as well.  This process then continues for each one of those items.</para>
		/// </summary>
		/// <param name=""cascade"">Indicate whether ot cascade.</param>
		public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Issues a delete command against each item in the collection and then calls <see cref=""Save""/></para> 
		/// </summary>
		public void Delete(bool cascade)
		{
			for(int i=0; i<this.Count; i++)
			{
				DIALOG.Framework.IDataItem item = this[i];
				item.DataRow.Delete();
			}

			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Selects records in accordance to the filter specified in the this.Filter property.</para>
		/// <para>Any pending items in the collection will be lost.</para>
		/// </summary>
		public void Select()
		{
			string query;
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);

			if(Filter == null)
				query = helper.BuildAdHocSelect();
			else
				query = helper.BuildAdHocSelectAll() + "" "" + Filter;

			this.Clear();

			if(query.Length > 0)
			{
				DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(query, m_BaseTable);

				for(int i=0; i<BaseTable.Rows.Count; i++)
					this.Add(new $Name$Item(m_BaseTable.Rows[i], this));
			}
		}

		/// <summary>Selects all records in the table.</summary>
		/// <remarks>Does not reinitialize the collection.</remarks>
		public void SelectAll()
		{
			DIALOG.Framework.SQLServer.QueryHelper helper = new DIALOG.Framework.SQLServer.QueryHelper(this);
			int rowsBefore = m_BaseTable.Rows.Count;
			DIALOG.Framework.SQLServer.DataAccessHelper.SelectInto(helper.BuildAdHocSelectAll(), m_BaseTable);
			for(int i=rowsBefore; i<m_BaseTable.Rows.Count; i++)
				this.Add(new $Name$Item(m_BaseTable.Rows[i], this));
		}

		#endregion
		#region Public and Private Properties

		/// <summary>The DataSet contained by this instance</summary>
		internal DataSet DataSet
		{
			get {return m_DataSet;}
			set {m_DataSet = value;}
		}
		
		/// <summary>The DataTable associated with this instance.</summary>
		internal DataTable BaseTable
		{
			get {return m_BaseTable;}
			set {m_BaseTable = value;}
		}
      
		/// <summary>internal version of List - in CollectionBase</summary>
		internal IList Items
		{
			get { return this.List; }
		}

		/// <summary>The IDataItem associated with this instance.</summary>
		internal DIALOG.Framework.IDataItem ParentItem
		{
			get {return m_ParentItem;} //IDataItem
			set {m_ParentItem = value;} //IDataItem
		}

		#endregion

		#region Events

		internal event DIALOG.Framework.ItemAddedDelegate ItemAdded 
		{ 
			add { m_ItemAddedDelegate += value; } 
			remove { m_ItemAddedDelegate -= value; } 
		}

		#endregion

		#region Overrides

		/// <summary>Called by the subsystem when Remove is called.</summary>
		protected override void OnRemove (int index, object value) 
		{
			DIALOG.Framework.IDataItem item = (DIALOG.Framework.IDataItem)value;
			if(item.DataRow != null)
				m_BaseTable.Rows.Remove(item.DataRow);
		}

		/// <summary>Called by the subsystem when Clear is called.</summary>
		protected override void OnClear()
		{
			for(int i=0; i<this.Count; i++)
				if(this[i].DataRow != null)
					BaseTable.Rows.Remove(this[i].DataRow);
		} 

		#endregion

		#region Private Methods

		private void Init()
		{
			m_DataSet = new DataSet();

			#region DataSet & Table Setup

";

		/// <summary>
		/// Ends Init by turning off constraint enforcement and attaching a handler, so the delegate
		/// that Add invokes has at least one handler; then maps the IDataCollection members onto
		/// the internal properties.
		/// </summary>
		private const string CollectionTail = @"
			#endregion

			m_DataSet.EnforceConstraints = false;

			m_ItemAddedDelegate += new DIALOG.Framework.ItemAddedDelegate(ItemAddedHandler);
		}

		private void ItemAddedHandler(DIALOG.Framework.IDataItem item)
		{
			
		}

		#endregion

		#region IDataCollection Members
			
		DataSet DIALOG.Framework.IDataCollection.DataSet
		{
			get {return DataSet;} 
			set {DataSet = value;}
		}

		DataTable DIALOG.Framework.IDataCollection.BaseTable
		{
			get {return BaseTable;} 
			set {BaseTable = value;}
		}

		IList DIALOG.Framework.IDataCollection.Items
		{
			get {return Items;} 
		}

		DIALOG.Framework.IDataItem DIALOG.Framework.IDataCollection.ParentItem
		{
			get {return ParentItem;} 
			set {ParentItem = value;}
		}

		#endregion
	}

";

		/// <summary>
		/// Opens the item class. The parameterless constructor creates a new collection and a new
		/// row in its base table. The item-copy constructor builds a collection from the source
		/// item's collection and keeps a row only when exactly one comes back, leaving IsValid
		/// false otherwise. $Row$ names the row parameter of the internal constructor.
		/// </summary>
		private const string ItemHead = @"	#region $Name$Item
	public class $Name$Item : DIALOG.Framework.IDataItem
	{
		private  $Name$Collection m_Collection;
		private  DataRow m_DataRow;
		private  ArrayList m_ActiveCollections;
		private  ArrayList m_ActiveParents;

		#region Construction

		/// <summary>Initializes a new instance, with a new DataSet, and default values.</summary>
		public $Name$Item() : this(new $Name$Collection()) {}

		/// <summary>
		/// Creating the item adds a new row to the collection's table at once, and Init then lists
		/// the item in the collection.
		/// </summary>
		internal $Name$Item($Name$Collection collection)
		{
			m_Collection = collection;
			DataRow dataRow = m_Collection.BaseTable.NewRow();
			m_Collection.BaseTable.Rows.Add(dataRow);
			m_DataRow = dataRow;
	
			Init();
		}

		/// <summary>
		/// <para>Initializes a new instance from $Name$Collection.</para>
		/// <para>The source $Name$Collection will be filtered according to $Name$Collection.Filter.</para>
		/// <para>Note:  DataRow will reference item.Collection.BaseTable, which will in turn reference base.Collection.DataSet.Tables[""$Table$""]</para>
		/// </summary>
		/// <param name=""item"">Item to base this instance on.</param>
		/// <remarks>If after filtering, the item does not point to a single row, IsValid will be false.</remarks>
		public $Name$Item($Name$Item item) 
		{
			$Name$Collection items = new $Name$Collection(item.Collection);
			if(items.Count == 1)
			{
				m_Collection = items;
				m_ActiveCollections = m_Collection[0].ActiveCollections;
				m_ActiveParents = m_Collection[0].ActiveParents;
				m_DataRow = m_Collection[0].DataRow;
			}
		}

		internal $Name$Item(DataRow $Row$, $Name$Collection collection) 
		{
			m_Collection = collection;
			m_DataRow = $Row$;

			Init();
		}

		/// <summary>
		/// True if underlying DataRow is not null, false otherwise.
		/// </summary>
		public bool IsValid 
		{
			get {return (m_DataRow != null); } 
		}

		#endregion
		#region Public Properties

";

		/// <summary>
		/// Child collection property, one per child table. It returns a collection of that type
		/// already held in m_ActiveCollections. Otherwise a new child item receives this row's key
		/// values in its foreign key columns, and a collection is built from that item's
		/// collection. The loaded rows are merged into this item's DataSet before the collection is
		/// cached.
		/// </summary>
		private const string ChildCollection = @"		/// <value><para>Returns the active relations for this instance.  If the collection already exists it will be retreived and returned, otherwise it will be created, filtered, as-needed, and returned.</para></value>
		public $Child$Collection $Child$Collection
		{
			get 
			{
				$Child$Collection collection = null;

				for(int i=0; i<m_ActiveCollections.Count; i++)
					if(m_ActiveCollections[i].GetType() == typeof($Child$Collection))
					{
						collection = ($Child$Collection)m_ActiveCollections[i];
						break;
					}

				if(collection == null)
				{
					$Child$Item item = new $Child$Item();

					foreach(DataRelation r in item.Collection.BaseTable.ParentRelations)
						if(r.ParentTable.TableName == this.DataRow.Table.TableName)
							for(int j=0; j<r.ChildColumns.Length; j++)
							{
								DataColumn parentColumn = r.ParentColumns[j];
								DataColumn childColumn = r.ChildColumns[j];
								item.DataRow[childColumn] = this.DataRow[parentColumn.ColumnName]; 
							}

					collection = new $Child$Collection(item.Collection);

					for(int i=0; i<collection.Items.Count; i++)
						DIALOG.Framework.MergeHelper.Merge(collection[i], m_Collection.DataSet);

					collection.BaseTable = m_Collection.DataSet.Tables[collection.BaseTable.TableName];
					collection.DataSet = m_Collection.DataSet;
					collection.ItemAdded += new DIALOG.Framework.ItemAddedDelegate(CollectionItemAdded);

					m_ActiveCollections.Add(collection);
				}

				return collection;
			}
		}

";

		/// <summary>
		/// Parent item property. It returns a cached parent of the type, or else the parent row
		/// found through the named relation. When no parent row is found, it copies the child's key
		/// values into a new parent item, tries to load that single row, merges it and copies the
		/// parent key back. The setter replaces the cached parent of the same type and adds this
		/// item to the new parent's child collection; null throws.
		/// </summary>
		private const string ParentItem = @"		/// <value><para>Returns the active relations for this instance.  If the collection already exists it will be retreived and returned, otherwise it will be created, filtered, as-needed, and returned.</para></value>
		public $Parent$Item $Property$
		{
			get 
			{
				$Parent$Item item = null;

				for(int i=0; i<m_ActiveParents.Count; i++)
					if(m_ActiveParents[i].GetType() == typeof($Parent$Item))
					{
						item = ($Parent$Item)m_ActiveParents[i];
						break;
					}

				if(item == null)
				{
					item = new $Parent$Item();

					DataRelation r = m_Collection.DataSet.Relations[""$Relation$""];

					DataRow parentRow = this.DataRow.GetParentRow(r);
					if(parentRow == null)
					{
						for(int i=0; i<r.ParentColumns.Length; i++)
							item.DataRow[r.ParentColumns[i].ColumnName] = this.DataRow[r.ChildColumns[i].ColumnName];

						$Parent$Item found = new $Parent$Item(item);
						if(found.IsValid)
							item = found;

						DIALOG.Framework.MergeHelper.Merge(item, m_Collection.DataSet);

						for(int i=0; i<r.ChildColumns.Length; i++)
						{
							DataColumn parentColumn = r.ParentColumns[i];
							DataColumn childColumn = r.ChildColumns[i];
							this.DataRow[childColumn] = item.DataRow[parentColumn.ColumnName];
						}
					}
					else
					{
						item.DataRow.Table.Rows.Remove(item.DataRow);
						item.DataRow = parentRow;
					}

					item.Collection.DataSet = m_Collection.DataSet;

					if(m_ActiveParents.IndexOf(item) < 0)
						m_ActiveParents.Add(item);
				}

				return item;
			}
			set
			{
				if(value != null)
				{
					$Parent$Item newItem = value;

					for(int i=0; i<m_ActiveParents.Count; i++)
						if(m_ActiveParents[i].GetType() == newItem.GetType())
						{
							m_ActiveParents.RemoveAt(i);
							break;
						}

					newItem.$Name$Collection.Add(this);

					if(m_ActiveParents.IndexOf(newItem) < 0)
						m_ActiveParents.Add(newItem);
				}
				else
					throw new Exception(""Can not assign $Property$ to null."");
			}
		}

";

		/// <summary>
		/// The item's Filter passes through to its collection, so it affects every item sharing
		/// that collection.
		/// </summary>
		private const string ItemMiddle = @"		/// <summary>Filter the associated $Name$Collection.</summary>
		public string Filter
		{
			get {return m_Collection.Filter;}
			set {m_Collection.Filter = value;}
		}

		#endregion

		#region Public Methods

";

		/// <summary>
		/// Save and Delete go through DataAccessHelper. Select first clears cached parents and
		/// children, then replaces this item's row with the single row loaded by the item-copy
		/// constructor. Delete leaves DataRow null, so IsValid becomes false.
		/// </summary>
		private const string ItemMethods = @"		/// <summary>
		/// <para>Saves changes to this instance, <see cref=""$Name$Collection""/>, and cascades changes to child and parent items.</para>
		/// <para>When cascading, this instance would be checked to see what active parents/children it has as members.  If it has any, then all those items would be saved as well.  This process then continues for each one of those items.</para>
		/// </summary>
		public void Save(bool cascade)
		{
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
		}

		/// <summary>
		/// <para>Issues a delete command and calls Save.</para>
		/// <para>m_DataRow is also set to null.</para>
		/// </summary>
		public void Delete(bool cascade)
		{
			m_DataRow.Delete();
			DIALOG.Framework.SQLServer.DataAccessHelper.Save(this, cascade);
			m_DataRow = null;
		}

		/// <summary>
		/// <para>Selects a single record based on the primary key of this instance in addition to the filter of this.Collection (if any).</para>
		/// <para>Runs the query against this.Collection.BaseTable to retreive the row, then removes any active collections/parents since those may be in danger of being overwritten and sets this.DataRow to Null.</para>
		/// <para>Finaly, it sets this.DataRow to the result of a merge operation of the retreived row.</para>
		/// <para>Does not affect column flags.</para>
		/// <para>Note: For filters that will return multiple records, use a collection level select (via IndividualData.Collection.Select).</para>
		/// </summary>
		public void Select()
		{
			$Name$Item item = new $Name$Item(this);

			if(!item.IsValid)
				throw new Exception(""A single "" + this.GetType().Name + "" was not found that matched the search criteria."");
			ActiveParents.Clear();
			ActiveCollections.Clear();
			m_DataRow.Table.Rows.Remove(m_DataRow);
			m_DataRow = DIALOG.Framework.MergeHelper.Merge(item, m_Collection.DataSet);
		}

		#endregion
		#region Public and Private Properties

		internal $Name$Collection Collection
		{
			get {return m_Collection;} 
		}

		internal DataRow DataRow
		{
			get {return m_DataRow;}
			set {m_DataRow = value;}
		}

		internal ArrayList ActiveCollections
		{
			get {return m_ActiveCollections;}
		}

		internal ArrayList ActiveParents
		{
			get {return m_ActiveParents;}
		}

		internal int Index
		{
			get {return m_Collection.IndexOf(this);}
		}

		#endregion

		#region Internal Methods

		internal DataSet GetDataSet()
		{
			DataSet dataSet = m_Collection.DataSet.Clone();
			dataSet.Tables[""$Table$""].ImportRow(m_DataRow);

";

		/// <summary>
		/// Init creates the cache lists and puts the item straight into its collection's Items,
		/// without calling Add; CollectionItemAdded records this item as a parent of each item
		/// added to a child collection it loaded.
		/// </summary>
		private const string ItemTail = @"
			return dataSet;
		}

		#endregion

		#region Private Methods

		private void Init()
		{
			m_ActiveCollections = new ArrayList();
			m_ActiveParents = new ArrayList();

			m_Collection.Items.Add(this);
		}

		private void CollectionItemAdded(DIALOG.Framework.IDataItem item)
		{
			if(item.ActiveParents.IndexOf(this) < 0)
				item.ActiveParents.Add(this);
		}

		#endregion

		#region IDataItem Members

		DIALOG.Framework.IDataCollection DIALOG.Framework.IDataItem.Collection
		{
			get {return Collection;} 
		}

		DataRow DIALOG.Framework.IDataItem.DataRow
		{
			get {return DataRow;} 
			set {DataRow = value;}
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveCollections
		{
			get {return ActiveCollections;} 
		}

		ArrayList DIALOG.Framework.IDataItem.ActiveParents
		{
			get {return ActiveParents;} 
		}

		#endregion
	}

";

		#endregion
	}
}
