// Stand-in for SQL Server's catalog: INFORMATION_SCHEMA views and the functions SCOPE_IDENTITY,
// OBJECT_ID and COLUMNPROPERTY, answered from SQLite's own schema of the open database.
using System;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
	/// <summary>Gives a SQLite connection the parts of SQL Server's catalog that the project asks for.</summary>
	internal class Catalog
	{
		// The views of the INFORMATION_SCHEMA database, which is attached in memory to every connection.
		private const string Views = @"
create view INFORMATION_SCHEMA.TABLES as
	select 'main' as TABLE_CATALOG, 'dbo' as TABLE_SCHEMA, name as TABLE_NAME, 'BASE TABLE' as TABLE_TYPE
	from pragma_table_list where schema = 'main' and type = 'table' and name not like 'sqlite%';
create view INFORMATION_SCHEMA.COLUMNS as
	select t.TABLE_NAME, c.name as COLUMN_NAME, c.cid + 1 as ORDINAL_POSITION,
		case when lower(c.type) = 'integer' then 'int' when instr(c.type, '(') > 0 then lower(substr(c.type, 1, instr(c.type, '(') - 1)) else lower(c.type) end as DATA_TYPE,
		case when c.""notnull"" = 1 or c.pk > 0 then 'NO' else 'YES' end as IS_NULLABLE,
		case when instr(c.type, '(') > 0 then cast(substr(c.type, instr(c.type, '(') + 1) as integer)
			when lower(c.type) = 'ntext' then 1073741823 when lower(c.type) in ('image', 'text') then 2147483647 end as CHARACTER_MAXIMUM_LENGTH
	from TABLES t join pragma_table_info(t.TABLE_NAME, 'main') c;
create view INFORMATION_SCHEMA.TABLE_CONSTRAINTS as
	select distinct 'PK_' || t.TABLE_NAME as CONSTRAINT_NAME, t.TABLE_NAME, 'PRIMARY KEY' as CONSTRAINT_TYPE
	from TABLES t join pragma_table_info(t.TABLE_NAME, 'main') c where c.pk > 0
	union all
	select 'FK_' || t.TABLE_NAME || '_' || f.id, t.TABLE_NAME, 'FOREIGN KEY'
	from TABLES t join pragma_foreign_key_list(t.TABLE_NAME, 'main') f where f.seq = 0;
create view INFORMATION_SCHEMA.KEY_COLUMN_USAGE as
	select 'PK_' || t.TABLE_NAME as CONSTRAINT_NAME, t.TABLE_NAME, c.name as COLUMN_NAME, c.pk as ORDINAL_POSITION
	from TABLES t join pragma_table_info(t.TABLE_NAME, 'main') c where c.pk > 0
	union all
	select 'FK_' || t.TABLE_NAME || '_' || f.id, t.TABLE_NAME, f.""from"", f.seq + 1
	from TABLES t join pragma_foreign_key_list(t.TABLE_NAME, 'main') f;
create view INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS as
	select 'FK_' || t.TABLE_NAME || '_' || f.id as CONSTRAINT_NAME, 'PK_' || f.""table"" as UNIQUE_CONSTRAINT_NAME
	from TABLES t join pragma_foreign_key_list(t.TABLE_NAME, 'main') f where f.seq = 0;";

		/// <summary>Attaches the INFORMATION_SCHEMA views and creates the functions on the open connection.</summary>
		internal static void Register(SqliteConnection connection)
		{
			connection.CreateFunction("SCOPE_IDENTITY", () => SQLitePCL.raw.sqlite3_last_insert_rowid(connection.Handle));
			// An object is known by its name here, without brackets or schema.
			connection.CreateFunction("OBJECT_ID", (string name) => name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']'));
			connection.CreateFunction("COLUMNPROPERTY", (string table, string column, string property) => ColumnProperty(connection, table, column, property));

			using(SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "attach database ':memory:' as INFORMATION_SCHEMA;" + Views;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// IsIdentity: 1 for the INTEGER PRIMARY KEY AUTOINCREMENT column of a table, which stands
		/// for an identity column, else 0. Other properties are unknown (null).
		/// </summary>
		private static object ColumnProperty(SqliteConnection connection, string table, string column, string property)
		{
			if(string.Compare(property, "IsIdentity", true) != 0)
				return null;

			using(SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "select count(*) from pragma_table_info(@table) c, sqlite_master m " +
					"where m.name = @table and c.name = @column and c.pk > 0 and lower(c.type) = 'integer' and upper(m.sql) like '%AUTOINCREMENT%'";
				command.Parameters.AddWithValue("@table", table);
				command.Parameters.AddWithValue("@column", column);
				return Convert.ToInt32(command.ExecuteScalar());
			}
		}
	}
}
