/*
 * Drives each job of the generated Northwind entity classes the way a caller would: the console
 * program, filtered and full selects, query by example, item loads, inserts, updates, deletes,
 * navigation to children and parents, cascade saves, field rules and collection membership.
 * Because the class derives from Database, each test works on its own new SQLite file, which is
 * filled with Northwind when first opened. That is why the seeded IDs and counts the assertions
 * expect hold in every test. Results are checked through the objects and also by querying the file
 * with Scalar and Count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Xunit;

namespace DIALOG.Tests
{
	/// <summary>One test for each job of the project, through the entity classes as a caller uses them.</summary>
	public class JobTests : Database
	{
		[Fact]
		public void StartPrintsTheEmployeesWhoseLastNameStartsWithD()
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// Output is captured so the printed lines can be compared, and the finally block
			// restores the original writer even when Main throws.
			Console.SetOut(output);
			try
			{
				// Main is static and non-public, so it is found by reflection and invoked with an
				// empty argument array.
				Assembly.Load("Test").GetType("Test.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] {new string[0]});
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Equal("Nancy Davolio" + Environment.NewLine + "Anne Dodsworth" + Environment.NewLine, output.ToString());
		}

		[Theory]
		[InlineData(typeof(CategoriesCollection), "Categories", "where CategoryName like 'c%'")]
		[InlineData(typeof(CustomerCustomerDemoCollection), "CustomerCustomerDemo", "where CustomerTypeID = 'SMALL'")]
		[InlineData(typeof(CustomerDemographicsCollection), "CustomerDemographics", "where CustomerTypeID = 'LARGE'")]
		[InlineData(typeof(CustomersCollection), "Customers", "where Country = 'Germany'")]
		[InlineData(typeof(EmployeeTerritoriesCollection), "EmployeeTerritories", "where EmployeeID = 2")]
		[InlineData(typeof(EmployeesCollection), "Employees", "where ReportsTo = 5")]
		[InlineData(typeof(OrderDetailsCollection), "[Order Details]", "where OrderID = 10248")]
		[InlineData(typeof(OrdersCollection), "Orders", "where CustomerID = 'ALFKI'")]
		[InlineData(typeof(ProductsCollection), "Products", "where CategoryID = 2")]
		[InlineData(typeof(RegionCollection), "Region", "where RegionID > 2")]
		[InlineData(typeof(ShippersCollection), "Shippers", "where ShipperID <> 2")]
		[InlineData(typeof(SuppliersCollection), "Suppliers", "where Country = 'USA'")]
		[InlineData(typeof(TerritoriesCollection), "Territories", "where RegionID = 1")]
		public void SelectWithAFilterAndSelectAllFillEveryTablesCollection(Type type, string table, string filter)
		{
			// dynamic lets one body call Filter, Select, SelectAll, Count and the indexer on every
			// collection type in the data rows.
			dynamic filtered = Activator.CreateInstance(type);
			filtered.Filter = filter;
			filtered.Select();

			dynamic all = Activator.CreateInstance(type);
			all.SelectAll();

			// Count receives, for example, "[Order Details] where OrderID = 10248" and runs select
			// count(*) from [Order Details] where OrderID = 10248 against the file.
			Assert.Equal(Count(table + " " + filter), filtered.Count);
			Assert.Equal(Count(table), all.Count);
			// Each filter must match at least one row but not all of them, so a Select that
			// ignored the filter, or matched nothing, fails here.
			Assert.InRange(filtered.Count, 1, all.Count - 1);
			Assert.True(filtered[0].IsValid);

			// SelectAll on a collection whose Filter is still set must still return the whole
			// table.
			filtered.SelectAll();
			Assert.Equal(Count(table), filtered.Count);
		}

		[Fact]
		public void ValuesSetOnItemsSelectTheRowsHoldingThemAndTheCopiesSelectAlike()
		{
			CustomersCollection customers = new CustomersCollection();
			customers.NewCustomersItem().City = "London";
			customers.NewCustomersItem().Country = "France";
			// The copy is built before Select and is never selected itself, so its constructor has
			// to do the lookup by the given collection's items.
			CustomersCollection copy = new CustomersCollection(customers);
			customers.Select();

			Assert.Equal(new string[] {"AROUT", "BSBEV", "VINET"}, CustomerIDs(customers));
			Assert.Equal(new string[] {"AROUT", "BSBEV", "VINET"}, CustomerIDs(copy));

			CustomersItem example = new CustomersItem();
			example.ContactName = "Maria Anders";
			Assert.Equal("ALFKI", new CustomersItem(example).CustomerID);

			// Once Filter is set it decides the row: VINET comes back although the example still
			// holds Maria Anders.
			example.Filter = "where CustomerID = 'VINET'";
			Assert.Equal("VINET", new CustomersItem(example).CustomerID);
		}

		[Fact]
		public void ItemSelectLoadsTheRowOfItsKeyAndThrowsWithoutOne()
		{
			EmployeesItem employee = new EmployeesItem();
			employee.EmployeeID = 5;
			employee.Select();
			Assert.Equal("Buchanan", employee.LastName);
			Assert.Equal(new DateTime(1955, 3, 4), employee.BirthDate);

			EmployeesItem missing = new EmployeesItem();
			missing.EmployeeID = 99;
			// Assert.Throws demands exactly System.Exception, not a subclass; the key set before
			// the failed load stays 99.
			Assert.Throws<Exception>(() => missing.Select());
			Assert.Equal(99, missing.EmployeeID);
		}

		[Fact]
		public void SaveInsertsNewItemsAndBringsBackTheirIdentityKeys()
		{
			ShippersItem shipper = new ShippersItem();
			shipper.CompanyName = "Northwind Post";
			shipper.Save(false);

			ShippersCollection shippers = new ShippersCollection();
			shippers.NewShippersItem().CompanyName = "Harbour Freight";
			shippers.NewShippersItem().CompanyName = "Rail Cargo";
			shippers.Save(false);

			// Identities continue after the seeded shippers. The single item gets 4 and the
			// collection's two items get 5 and 6, which gives shippers[1] the value 6 and the
			// table six rows.
			Assert.Equal(4, shipper.ShipperID);
			Assert.Equal("Northwind Post", Scalar("select CompanyName from Shippers where ShipperID = 4"));
			Assert.Equal(6, shippers[1].ShipperID);
			Assert.Equal("Rail Cargo", Scalar("select CompanyName from Shippers where ShipperID = 6"));
			Assert.Equal(6, Count("Shippers"));
		}

		[Fact]
		public void SaveUpdatesTheChangedItems()
		{
			EmployeesItem employee = new EmployeesItem();
			employee.EmployeeID = 3;
			employee.Select();
			employee.Title = "Sales Manager";
			employee.Save(false);

			ProductsCollection products = new ProductsCollection();
			products.Filter = "where SupplierID = 3";
			products.Select();
			for(int i=0; i<products.Count; i++)
				products[i].UnitsInStock = 50;
			products.Save(false);

			Assert.Equal("Sales Manager", Scalar("select Title from Employees where EmployeeID = 3"));
			Assert.Equal(3, Count("Products where UnitsInStock = 50"));
			Assert.Equal(2, Count("Employees where Title = 'Sales Manager'"));
		}

		[Fact]
		public void DeleteRemovesTheRowsAndTheCollectionCanSelectAgain()
		{
			CustomersItem customer = new CustomersItem();
			customer.CustomerID = "ANATR";
			customer.Select();
			customer.Delete(false);

			CustomerCustomerDemoCollection links = new CustomerCustomerDemoCollection();
			links.SelectAll();
			// Delete removes every row the collection holds, so the next SelectAll finds an empty
			// table.
			links.Delete(false);
			links.SelectAll();

			ShippersCollection shippers = new ShippersCollection();
			ShippersItem post = shippers.NewShippersItem();
			post.CompanyName = "Northwind Post";
			shippers.Save(false);
			// The inserted shipper is deleted again, so the ShipperID > 1 filter finds only two
			// rows.
			post.Delete(false);
			shippers.Filter = "where ShipperID > 1";
			shippers.Select();

			Assert.Equal(2, shippers.Count);
			Assert.False(customer.IsValid);
			Assert.Equal(0, Count("Customers where CustomerID = 'ANATR'"));
			Assert.Empty(links);
			Assert.Equal(0, Count("CustomerCustomerDemo"));
		}

		[Fact]
		public void ChildCollectionsLoadTheRelatedRows()
		{
			CustomersItem customer = new CustomersItem();
			customer.CustomerID = "ALFKI";
			customer.Select();
			OrdersItem order = customer.OrdersCollection[0];

			OrdersItem firstOrder = new OrdersItem();
			firstOrder.OrderID = 10248;
			firstOrder.Select();

			ProductsItem product = new ProductsItem();
			product.ProductID = 72;
			product.Select();

			EmployeesItem fuller = new EmployeesItem();
			fuller.EmployeeID = 2;
			fuller.Select();

			Assert.Equal(2, customer.OrdersCollection.Count);
			Assert.Equal("Peacock", order.EmployeesItem.LastName);
			Assert.Equal(3, firstOrder.OrderDetailsCollection.Count);
			Assert.Equal(10248, product.OrderDetailsCollection[0].OrderID);
			// EmployeesCollection holds the employees whose ReportsTo is this employee's key.
			Assert.Equal(5, fuller.EmployeesCollection.Count);
			Assert.Equal(3, fuller.EmployeeTerritoriesCollection.Count);
		}

		[Fact]
		public void ParentItemsLoadTheParentRowAndSettingOneLinksTheItem()
		{
			OrdersItem order = new OrdersItem();
			order.OrderID = 10249;
			order.Select();

			TerritoriesItem territory = new TerritoriesItem();
			territory.TerritoryID = "30346";
			territory.Select();

			EmployeesItem king = new EmployeesItem();
			king.EmployeeID = 7;
			king.Select();

			ShippersItem unitedPackage = new ShippersItem();
			unitedPackage.ShipperID = 2;
			unitedPackage.Select();
			// Assigning a parent item copies its key into the order, so the saved ShipVia becomes
			// 2. Microsoft.Data.Sqlite returns integers as long, hence 2L.
			order.ShippersItem = unitedPackage;
			order.Save(false);

			Assert.Equal("Toms Spezialitäten", order.CustomersItem.CompanyName);
			Assert.Equal("Southern", territory.RegionItem.RegionDescription);
			Assert.Equal("Buchanan", king.ParentEmployeesItem.LastName);

			EmployeeTerritoriesItem unknown = new EmployeeTerritoriesItem();
			unknown.TerritoryID = "99999";
			// A parent getter for a key with no row still yields an item carrying that key, and
			// reading it leaves the child's key as it was.
			Assert.Equal("99999", unknown.TerritoriesItem.TerritoryID);
			Assert.Equal("99999", unknown.TerritoryID);
			Assert.Equal(2L, Scalar("select ShipVia from Orders where OrderID = 10249"));
		}

		[Fact]
		public void CascadeSaveWritesNewParentsBeforeTheirNewChildren()
		{
			CategoriesItem category = new CategoriesItem();
			category.CategoryName = "Snacks";
			ProductsItem pretzels = category.ProductsCollection.NewProductsItem();
			pretzels.ProductName = "Pretzels";
			pretzels.Discontinued = false;
			// Save(true) inserts the new category first and hands its identity, 9, to the new
			// product before the product row is written.
			category.Save(true);

			OrdersItem order = new OrdersItem();
			order.CustomerID = "HANAR";
			OrderDetailsItem detail = order.OrderDetailsCollection.NewOrderDetailsItem();
			detail.ProductID = 1;
			detail.UnitPrice = 18;
			detail.Quantity = 4;
			detail.Discount = 0;
			// The order is inserted before its detail in the same way, and the detail takes the
			// new OrderID 10703.
			order.Save(true);

			Assert.Equal(9, category.CategoryID);
			Assert.Equal(9L, Scalar("select CategoryID from Products where ProductName = 'Pretzels'"));
			Assert.Equal(10703, order.OrderID);
			Assert.Equal(4L, Scalar("select Quantity from [Order Details] where OrderID = 10703 and ProductID = 1"));
		}

		[Fact]
		public void FieldRulesGuardLengthsAndTellNulls()
		{
			EmployeesItem fuller = new EmployeesItem();
			fuller.EmployeeID = 2;
			fuller.Select();
			EmployeesItem davolio = fuller.EmployeesCollection[0];
			// The save writes NULL to the first report's row, and the last assertion expects that
			// row to be employee 1.
			davolio.ReportsToSetNull();
			davolio.Save(false);

			// Setters check lengths at once: LastName accepts 20 characters but not 21, CustomerID
			// rejects six and ShipCountry rejects 16, each with a DataException.
			Assert.Throws<DataException>(() => fuller.LastName = new string('x', 21));
			fuller.LastName = new string('x', 20);
			Assert.Throws<DataException>(() => new CustomersItem().CustomerID = "ALFKIX");
			Assert.Throws<DataException>(() => new OrdersItem().ShipCountry = new string('x', 16));
			Assert.True(fuller.ReportsToIsNull());
			Assert.False(fuller.TitleIsNull());
			Assert.Equal(DBNull.Value, Scalar("select ReportsTo from Employees where EmployeeID = 1"));
		}

		[Fact]
		public void MembershipAddContainsIndexOfAndRemoveTouchOnlyTheCollection()
		{
			ShippersCollection shippers = new ShippersCollection();
			shippers.SelectAll();
			ShippersItem united = shippers[1];

			Assert.True(shippers.Contains(united));
			Assert.Equal(1, shippers.IndexOf(united));
			// Adding an item the collection already holds returns its existing index, 1, and adds
			// no second copy.
			Assert.Equal(1, shippers.Add(united));

			shippers.Remove(united);
			// Remove changes only the collection, so Save deletes no row and the table keeps its
			// three shippers.
			shippers.Save(false);

			Assert.False(shippers.Contains(united));
			Assert.Equal(-1, shippers.IndexOf(united));
			Assert.Equal(2, shippers.Count);
			Assert.Equal(3, Count("Shippers"));
		}

		private static string[] CustomerIDs(CustomersCollection customers)
		{
			List<string> ids = new List<string>();
			for(int i=0; i<customers.Count; i++)
				ids.Add(customers[i].CustomerID);
			// Ordinal sorting makes the comparison independent of the order in which Select
			// returned the rows.
			ids.Sort(StringComparer.Ordinal);
			return ids.ToArray();
		}
	}
}
