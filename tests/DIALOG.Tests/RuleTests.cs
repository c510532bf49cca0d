/*
 * Pins down the rules the entity jobs rest on. These are how query by example combines values,
 * when a single-item load fails, which keys new or added children take, what removing or deleting
 * does to related rows, and that a save failing part way rolls back. Each test runs on its own
 * newly seeded file from Database.
 */
using System;
using Xunit;

namespace DIALOG.Tests
{
	/// <summary>The rules and branches the jobs rest on.</summary>
	public class RuleTests : Database
	{
		[Fact]
		public void QueryByExampleJoinsAnItemsValuesBindsQuotesAndSkipsLocalKeys()
		{
			CustomersCollection berlin = new CustomersCollection();
			CustomersItem example = berlin.NewCustomersItem();
			example.Country = "Germany";
			example.City = "Berlin";
			// The values within one item are combined, so Germany and Berlin together match only
			// ALFKI.
			berlin.Select();

			CustomersCollection quoted = new CustomersCollection();
			quoted.NewCustomersItem().CompanyName = "B's Beverages";
			// The apostrophe has to reach the database intact for BSBEV to be found.
			quoted.Select();

			CustomersCollection blank = new CustomersCollection();
			blank.NewCustomersItem();
			// An item with no values set selects nothing rather than the whole table.
			blank.Select();

			OrdersCollection orders = new OrdersCollection();
			orders.NewOrdersItem().CustomerID = "ALFKI";
			// The new order's unset OrderID does not narrow the match, so both ALFKI orders are
			// found.
			orders.Select();

			Assert.Single(berlin);
			Assert.Equal("ALFKI", berlin[0].CustomerID);
			Assert.Single(quoted);
			Assert.Equal("BSBEV", quoted[0].CustomerID);
			Assert.Empty(blank);
			Assert.Equal(2, orders.Count);
		}

		[Fact]
		public void ItemSelectAndTheCopyConstructorNeedExactlyOneRow()
		{
			EmployeesItem london = new EmployeesItem();
			london.City = "London";
			EmployeesItem paris = new EmployeesItem();
			paris.City = "Paris";

			// London is expected to match several employees and Paris none. The copy constructor
			// gives an invalid item in both cases, while Select throws.
			Assert.False(new EmployeesItem(london).IsValid);
			Assert.False(new EmployeesItem(paris).IsValid);
			Assert.Throws<Exception>(() => london.Select());
		}

		[Fact]
		public void ANewChildTakesTheKeyOfTheParentWhoseCollectionItJoined()
		{
			EmployeesCollection employees = new EmployeesCollection();
			employees.SelectAll();
			EmployeesItem leverling = employees[2];
			OrdersItem order = leverling.OrdersCollection.NewOrdersItem();
			order.CustomerID = "BSBEV";
			// The cascade save gives the new order the EmployeeID of the parent it joined, which
			// the assertion expects to be 3.
			leverling.Save(true);

			Assert.Equal(3L, Scalar("select EmployeeID from Orders where CustomerID = 'BSBEV'"));
		}

		[Fact]
		public void AnItemAddedToAChildCollectionKeepsTheKeysItWasGiven()
		{
			OrdersCollection orders = new OrdersCollection();
			orders.SelectAll();
			OrdersItem order = orders[0];
			Assert.Equal("Singaporean Hokkien Fried Mee", order.OrderDetailsCollection[1].ProductsItem.ProductName);
			Assert.Equal("Queso Cabrales", order.OrderDetailsCollection[0].ProductsItem.ProductName);
			OrderDetailsItem detail = new OrderDetailsItem();
			detail.ProductID = 1;
			detail.UnitPrice = 18;
			detail.Quantity = 7;
			detail.Discount = 0;
			// Add keeps the ProductID the detail was given, and on save the detail takes the
			// order's key, 10248.
			order.OrderDetailsCollection.Add(detail);

			EmployeesCollection employees = new EmployeesCollection();
			employees.SelectAll();
			EmployeesItem fuller = employees[1];
			Assert.Equal("Bedford", fuller.EmployeeTerritoriesCollection[1].TerritoriesItem.TerritoryDescription);
			Assert.Equal("Westboro", fuller.EmployeeTerritoriesCollection[0].TerritoriesItem.TerritoryDescription);
			EmployeeTerritoriesItem atlanta = new EmployeeTerritoriesItem();
			atlanta.TerritoryID = "30346";
			fuller.EmployeeTerritoriesCollection.Add(atlanta);

			Assert.Equal(1, detail.ProductID);
			Assert.Equal("30346", atlanta.TerritoryID);
			order.Save(true);
			fuller.Save(true);
			Assert.Equal(1L, Scalar("select ProductID from [Order Details] where OrderID = 10248 and Quantity = 7"));
			Assert.Equal(1L, Scalar("select count(*) from EmployeeTerritories where EmployeeID = 2 and TerritoryID = '30346'"));
		}

		[Fact]
		public void ANewEmployeeInALoadedCollectionReportsToNobody()
		{
			EmployeesCollection employees = new EmployeesCollection();
			employees.SelectAll();
			EmployeesItem employee = employees.NewEmployeesItem();
			employee.LastName = "Smith";
			employee.FirstName = "Jane";
			employees.Save(false);

			// A new item in a plain EmployeesCollection gets no parent key, so ReportsTo stays
			// null in the object and in the row.
			Assert.True(employee.ReportsToIsNull());
			Assert.Equal(DBNull.Value, Scalar("select ReportsTo from Employees where LastName = 'Smith'"));
		}

		[Fact]
		public void RemovingAManagerFromACollectionDeletesNoneOfTheReports()
		{
			EmployeesCollection employees = new EmployeesCollection();
			employees.SelectAll();
			employees.Remove(employees[1]);
			// Removing employee 2 and saving deletes no row, so the table keeps nine employees.
			employees.Save(false);

			employees.NewEmployeesItem().ReportsTo = 5;
			employees.Filter = "where City = 'London'";
			employees.Select();

			Assert.Equal(9, Count("Employees"));
			Assert.Equal(4, employees.Count);
		}

		[Fact]
		public void ASaveThatFailsHalfWayLeavesTheDatabaseAsItWas()
		{
			CategoriesItem category = new CategoriesItem();
			category.CategoryName = "Snacks";
			category.ProductsCollection.NewProductsItem().Discontinued = false;

			// The product has no name and its insert is expected to fail; the unchanged counts
			// show the category insert was undone too.
			Assert.ThrowsAny<Exception>(() => category.Save(true));
			Assert.Equal(8, Count("Categories"));
			Assert.Equal(13, Count("Products"));
		}
		[Fact]
		public void AParentSetterLeavesTheRestOfALoadedCollectionWorking()
		{
			OrdersCollection orders = new OrdersCollection();
			orders.SelectAll();
			CustomersItem hanar = new CustomersItem();
			hanar.CustomerID = "HANAR";
			hanar.Select();
			// Changing one order's parent leaves the other orders able to load their own parents,
			// and Save writes both changes.
			orders[0].CustomersItem = hanar;

			Assert.Equal("Toms Spezialitäten", orders[1].CustomersItem.CompanyName);
			Assert.Equal("Suyama", orders[1].EmployeesItem.LastName);
			orders[1].Freight = 99;
			orders.Save(false);
			Assert.Equal("HANAR", Scalar("select CustomerID from Orders where OrderID = 10248"));
			Assert.Equal(99.0, Convert.ToDouble(Scalar("select Freight from Orders where OrderID = 10249")));
		}
		[Fact]
		public void DeletingWithoutCascadeClearsTheChildReferencesOrRollsBack()
		{
			SuppliersItem supplier = new SuppliersItem();
			supplier.SupplierID = 24;
			supplier.Select();
			// Delete(false) sets the children's keys to null instead of deleting them: product 51
			// loses its SupplierID and order 10692 loses its ShipVia.
			supplier.Delete(false);
			ProductsItem product = new ProductsItem();
			product.ProductID = 51;
			product.Select();
			ShippersItem shipper = new ShippersItem();
			shipper.ShipperID = 2;
			shipper.Select();
			shipper.Delete(false);
			OrdersItem shipped = new OrdersItem();
			shipped.OrderID = 10692;
			shipped.Select();
			OrdersItem order = new OrdersItem();
			order.OrderID = 10248;
			order.Select();

			Assert.Equal(0, Count("Suppliers where SupplierID = 24"));
			Assert.True(product.SupplierIDIsNull());
			Assert.True(shipped.ShipViaIsNull());
			// Order 10248 still has detail rows, so its delete throws, and the order and its three
			// details remain.
			Assert.ThrowsAny<Exception>(() => order.Delete(false));
			Assert.Equal(1, Count("Orders where OrderID = 10248"));
			Assert.Equal(3, Count("[Order Details] where OrderID = 10248"));
		}
	}
}
