/*
 * Console program that loads employees whose last name starts with "d" through a collection class
 * and prints their first and last names. A second method passes a connection string and output
 * folder to the framework generator for SQL Server.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Test
{
	class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			UseFramework();
		}

		private static void BuildFramework()
		{
			string connectionString = "Integrated Security=SSPI;Initial Catalog=Northwind;Data Source=(local)";
			string saveFolder = @"C:\dev\DIALOG Solution\Test\Framework";

			DIALOG.Framework.FrameworkGenerator helper = new DIALOG.Framework.FrameworkGenerator(connectionString, saveFolder, DIALOG.Framework.Provider.SQLServer);
			helper.BuildDataFramework();

		}

		private static void UseFramework()
		{
			DIALOG.EmployeesCollection collection = new DIALOG.EmployeesCollection();
			// The filter text includes its own WHERE keyword.
			collection.Filter = "where lastname like 'd%'";
			collection.Select();

			// The loop prints one line per loaded employee, first name then last name.
			for(int i=0; i<collection.Count; i++)
				Console.WriteLine(collection[i].FirstName + " " + collection[i].LastName);
		}
	}
}
