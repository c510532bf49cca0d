-- Stand-in for SQL Server's Northwind database: its 13 tables with SQL Server's names, column types,
-- keys and foreign keys (an identity key as INTEGER PRIMARY KEY AUTOINCREMENT), and a small sample of
-- its rows. SqlConnection.Open runs this on a database file that holds no tables.

CREATE TABLE [Categories] (
	[CategoryID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CategoryName] nvarchar(15) NOT NULL,
	[Description] ntext NULL,
	[Picture] image NULL
);

CREATE TABLE [CustomerDemographics] (
	[CustomerTypeID] nchar(10) NOT NULL PRIMARY KEY,
	[CustomerDesc] ntext NULL
);

CREATE TABLE [Customers] (
	[CustomerID] nchar(5) NOT NULL PRIMARY KEY,
	[CompanyName] nvarchar(40) NOT NULL,
	[ContactName] nvarchar(30) NULL,
	[ContactTitle] nvarchar(30) NULL,
	[Address] nvarchar(60) NULL,
	[City] nvarchar(15) NULL,
	[Region] nvarchar(15) NULL,
	[PostalCode] nvarchar(10) NULL,
	[Country] nvarchar(15) NULL,
	[Phone] nvarchar(24) NULL,
	[Fax] nvarchar(24) NULL
);

CREATE TABLE [CustomerCustomerDemo] (
	[CustomerID] nchar(5) NOT NULL REFERENCES [Customers] ([CustomerID]),
	[CustomerTypeID] nchar(10) NOT NULL REFERENCES [CustomerDemographics] ([CustomerTypeID]),
	PRIMARY KEY ([CustomerID], [CustomerTypeID])
);

CREATE TABLE [Employees] (
	[EmployeeID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[LastName] nvarchar(20) NOT NULL,
	[FirstName] nvarchar(10) NOT NULL,
	[Title] nvarchar(30) NULL,
	[TitleOfCourtesy] nvarchar(25) NULL,
	[BirthDate] datetime NULL,
	[HireDate] datetime NULL,
	[Address] nvarchar(60) NULL,
	[City] nvarchar(15) NULL,
	[Region] nvarchar(15) NULL,
	[PostalCode] nvarchar(10) NULL,
	[Country] nvarchar(15) NULL,
	[HomePhone] nvarchar(24) NULL,
	[Extension] nvarchar(4) NULL,
	[Photo] image NULL,
	[Notes] ntext NULL,
	[ReportsTo] int NULL REFERENCES [Employees] ([EmployeeID]),
	[PhotoPath] nvarchar(255) NULL
);

CREATE TABLE [Region] (
	[RegionID] int NOT NULL PRIMARY KEY,
	[RegionDescription] nchar(50) NOT NULL
);

CREATE TABLE [Territories] (
	[TerritoryID] nvarchar(20) NOT NULL PRIMARY KEY,
	[TerritoryDescription] nchar(50) NOT NULL,
	[RegionID] int NOT NULL REFERENCES [Region] ([RegionID])
);

CREATE TABLE [EmployeeTerritories] (
	[EmployeeID] int NOT NULL REFERENCES [Employees] ([EmployeeID]),
	[TerritoryID] nvarchar(20) NOT NULL REFERENCES [Territories] ([TerritoryID]),
	PRIMARY KEY ([EmployeeID], [TerritoryID])
);

CREATE TABLE [Shippers] (
	[ShipperID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CompanyName] nvarchar(40) NOT NULL,
	[Phone] nvarchar(24) NULL
);

CREATE TABLE [Suppliers] (
	[SupplierID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CompanyName] nvarchar(40) NOT NULL,
	[ContactName] nvarchar(30) NULL,
	[ContactTitle] nvarchar(30) NULL,
	[Address] nvarchar(60) NULL,
	[City] nvarchar(15) NULL,
	[Region] nvarchar(15) NULL,
	[PostalCode] nvarchar(10) NULL,
	[Country] nvarchar(15) NULL,
	[Phone] nvarchar(24) NULL,
	[Fax] nvarchar(24) NULL,
	[HomePage] ntext NULL
);

CREATE TABLE [Products] (
	[ProductID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[ProductName] nvarchar(40) NOT NULL,
	[SupplierID] int NULL REFERENCES [Suppliers] ([SupplierID]),
	[CategoryID] int NULL REFERENCES [Categories] ([CategoryID]),
	[QuantityPerUnit] nvarchar(20) NULL,
	[UnitPrice] money NULL,
	[UnitsInStock] smallint NULL,
	[UnitsOnOrder] smallint NULL,
	[ReorderLevel] smallint NULL,
	[Discontinued] bit NOT NULL
);

CREATE TABLE [Orders] (
	[OrderID] INTEGER PRIMARY KEY AUTOINCREMENT,
	[CustomerID] nchar(5) NULL REFERENCES [Customers] ([CustomerID]),
	[EmployeeID] int NULL REFERENCES [Employees] ([EmployeeID]),
	[OrderDate] datetime NULL,
	[RequiredDate] datetime NULL,
	[ShippedDate] datetime NULL,
	[ShipVia] int NULL REFERENCES [Shippers] ([ShipperID]),
	[Freight] money NULL,
	[ShipName] nvarchar(40) NULL,
	[ShipAddress] nvarchar(60) NULL,
	[ShipCity] nvarchar(15) NULL,
	[ShipRegion] nvarchar(15) NULL,
	[ShipPostalCode] nvarchar(10) NULL,
	[ShipCountry] nvarchar(15) NULL
);

CREATE TABLE [Order Details] (
	[OrderID] int NOT NULL REFERENCES [Orders] ([OrderID]),
	[ProductID] int NOT NULL REFERENCES [Products] ([ProductID]),
	[UnitPrice] money NOT NULL,
	[Quantity] smallint NOT NULL,
	[Discount] real NOT NULL,
	PRIMARY KEY ([OrderID], [ProductID])
);

INSERT INTO [Categories] ([CategoryID], [CategoryName], [Description]) VALUES
	(1, 'Beverages', 'Soft drinks, coffees, teas, beers, and ales'),
	(2, 'Condiments', 'Sweet and savory sauces, relishes, spreads, and seasonings'),
	(3, 'Confections', 'Desserts, candies, and sweet breads'),
	(4, 'Dairy Products', 'Cheeses'),
	(5, 'Grains/Cereals', 'Breads, crackers, pasta, and cereal'),
	(6, 'Meat/Poultry', 'Prepared meats'),
	(7, 'Produce', 'Dried fruit and bean curd'),
	(8, 'Seafood', 'Seaweed and fish');

INSERT INTO [CustomerDemographics] ([CustomerTypeID], [CustomerDesc]) VALUES
	('LARGE', 'Companies with more than a hundred employees'),
	('SMALL', 'Companies with fewer than ten employees');

INSERT INTO [Customers] VALUES
	('ALFKI', 'Alfreds Futterkiste', 'Maria Anders', 'Sales Representative', 'Obere Str. 57', 'Berlin', NULL, '12209', 'Germany', '030-0074321', '030-0076545'),
	('ANATR', 'Ana Trujillo Emparedados y helados', 'Ana Trujillo', 'Owner', 'Avda. de la Constitución 2222', 'México D.F.', NULL, '05021', 'Mexico', '(5) 555-4729', '(5) 555-3745'),
	('AROUT', 'Around the Horn', 'Thomas Hardy', 'Sales Representative', '120 Hanover Sq.', 'London', NULL, 'WA1 1DP', 'UK', '(171) 555-7788', '(171) 555-6750'),
	('BSBEV', 'B''s Beverages', 'Victoria Ashworth', 'Sales Representative', 'Fauntleroy Circus', 'London', NULL, 'EC2 5NT', 'UK', '(171) 555-1212', NULL),
	('HANAR', 'Hanari Carnes', 'Mario Pontes', 'Accounting Manager', 'Rua do Paço, 67', 'Rio de Janeiro', 'RJ', '05454-876', 'Brazil', '(21) 555-0091', '(21) 555-8765'),
	('TOMSP', 'Toms Spezialitäten', 'Karin Josephs', 'Marketing Manager', 'Luisenstr. 48', 'Münster', NULL, '44087', 'Germany', '0251-031259', '0251-035695'),
	('VINET', 'Vins et alcools Chevalier', 'Paul Henriot', 'Accounting Manager', '59 rue de l''Abbaye', 'Reims', NULL, '51100', 'France', '26.47.15.10', '26.47.15.11');

INSERT INTO [CustomerCustomerDemo] ([CustomerID], [CustomerTypeID]) VALUES
	('ALFKI', 'SMALL'),
	('AROUT', 'LARGE');

INSERT INTO [Employees] ([EmployeeID], [LastName], [FirstName], [Title], [TitleOfCourtesy], [BirthDate], [HireDate], [Address], [City], [Region], [PostalCode], [Country], [HomePhone], [Extension], [Notes], [ReportsTo]) VALUES
	(2, 'Fuller', 'Andrew', 'Vice President, Sales', 'Dr.', '1952-02-19 00:00:00', '1992-08-14 00:00:00', '908 W. Capital Way', 'Tacoma', 'WA', '98401', 'USA', '(206) 555-9482', '3457', 'Andrew received his BTS commercial in 1974 and a Ph.D. in international marketing in 1981.', NULL),
	(1, 'Davolio', 'Nancy', 'Sales Representative', 'Ms.', '1948-12-08 00:00:00', '1992-05-01 00:00:00', '507 - 20th Ave. E. Apt. 2A', 'Seattle', 'WA', '98122', 'USA', '(206) 555-9857', '5467', 'Education includes a BA in psychology from Colorado State University in 1970.', 2),
	(3, 'Leverling', 'Janet', 'Sales Representative', 'Ms.', '1963-08-30 00:00:00', '1992-04-01 00:00:00', '722 Moss Bay Blvd.', 'Kirkland', 'WA', '98033', 'USA', '(206) 555-3412', '3355', 'Janet has a BS degree in chemistry from Boston College (1984).', 2),
	(4, 'Peacock', 'Margaret', 'Sales Representative', 'Mrs.', '1937-09-19 00:00:00', '1993-05-03 00:00:00', '4110 Old Redmond Rd.', 'Redmond', 'WA', '98052', 'USA', '(206) 555-8122', '5176', 'Margaret holds a BA in English literature from Concordia College (1958).', 2),
	(5, 'Buchanan', 'Steven', 'Sales Manager', 'Mr.', '1955-03-04 00:00:00', '1993-10-17 00:00:00', '14 Garrett Hill', 'London', NULL, 'SW1 8JR', 'UK', '(71) 555-4848', '3453', 'Steven Buchanan graduated from St. Andrews University, Scotland, with a BSC degree in 1976.', 2),
	(6, 'Suyama', 'Michael', 'Sales Representative', 'Mr.', '1963-07-02 00:00:00', '1993-10-17 00:00:00', 'Coventry House Miner Rd.', 'London', NULL, 'EC2 7JR', 'UK', '(71) 555-7773', '428', 'Michael is a graduate of Sussex University (MA, economics, 1983).', 5),
	(7, 'King', 'Robert', 'Sales Representative', 'Mr.', '1960-05-29 00:00:00', '1994-01-02 00:00:00', 'Edgeham Hollow Winchester Way', 'London', NULL, 'RG1 9SP', 'UK', '(71) 555-5598', '465', 'Robert King served in the Peace Corps and traveled extensively before completing his degree in English.', 5),
	(8, 'Callahan', 'Laura', 'Inside Sales Coordinator', 'Ms.', '1958-01-09 00:00:00', '1994-03-05 00:00:00', '4726 - 11th Ave. N.E.', 'Seattle', 'WA', '98105', 'USA', '(206) 555-1189', '2344', 'Laura received a BA in psychology from the University of Washington.', 2),
	(9, 'Dodsworth', 'Anne', 'Sales Representative', 'Ms.', '1966-01-27 00:00:00', '1994-11-15 00:00:00', '7 Houndstooth Rd.', 'London', NULL, 'WG2 7LT', 'UK', '(71) 555-4444', '452', 'Anne has a BA degree in English from St. Lawrence College.', 5);

INSERT INTO [Region] ([RegionID], [RegionDescription]) VALUES
	(1, 'Eastern'),
	(2, 'Western'),
	(3, 'Northern'),
	(4, 'Southern');

INSERT INTO [Territories] ([TerritoryID], [TerritoryDescription], [RegionID]) VALUES
	('01581', 'Westboro', 1),
	('01730', 'Bedford', 1),
	('02116', 'Boston', 1),
	('06897', 'Wilton', 1),
	('10019', 'New York', 1),
	('19713', 'Neward', 1),
	('30346', 'Atlanta', 4),
	('44122', 'Beachwood', 3),
	('48075', 'Southfield', 3),
	('60179', 'Hoffman Estates', 2),
	('85014', 'Phoenix', 2),
	('98004', 'Bellevue', 2),
	('98052', 'Redmond', 2),
	('98104', 'Seattle', 2);

INSERT INTO [EmployeeTerritories] ([EmployeeID], [TerritoryID]) VALUES
	(1, '06897'),
	(1, '19713'),
	(2, '01581'),
	(2, '01730'),
	(2, '02116'),
	(3, '30346'),
	(4, '98004'),
	(4, '98052'),
	(4, '98104'),
	(5, '10019'),
	(6, '85014'),
	(7, '60179'),
	(8, '44122'),
	(9, '48075');

INSERT INTO [Shippers] ([ShipperID], [CompanyName], [Phone]) VALUES
	(1, 'Speedy Express', '(503) 555-9831'),
	(2, 'United Package', '(503) 555-3199'),
	(3, 'Federal Shipping', '(503) 555-9931');

INSERT INTO [Suppliers] VALUES
	(1, 'Exotic Liquids', 'Charlotte Cooper', 'Purchasing Manager', '49 Gilbert St.', 'London', NULL, 'EC1 4SD', 'UK', '(171) 555-2222', NULL, NULL),
	(2, 'New Orleans Cajun Delights', 'Shelley Burke', 'Order Administrator', 'P.O. Box 78934', 'New Orleans', 'LA', '70117', 'USA', '(100) 555-4822', NULL, '#CAJUN.HTM#'),
	(3, 'Grandma Kelly''s Homestead', 'Regina Murphy', 'Sales Representative', '707 Oxford Rd.', 'Ann Arbor', 'MI', '48104', 'USA', '(313) 555-5735', '(313) 555-3349', NULL),
	(5, 'Cooperativa de Quesos ''Las Cabras''', 'Antonio del Valle Saavedra', 'Export Administrator', 'Calle del Rosal 4', 'Oviedo', 'Asturias', '33007', 'Spain', '(98) 598 76 54', NULL, NULL),
	(6, 'Mayumi''s', 'Mayumi Ohno', 'Marketing Representative', '92 Setsuko Chuo-ku', 'Osaka', NULL, '545', 'Japan', '(06) 431-7877', NULL, 'Mayumi''s (on the World Wide Web)#http://www.microsoft.com/accessdev/sampleapps/mayumi.htm#'),
	(14, 'Formaggi Fortini s.r.l.', 'Elio Rossi', 'Sales Representative', 'Viale Dante, 75', 'Ravenna', NULL, '48100', 'Italy', '(0544) 60323', '(0544) 60603', '#FORMAGGI.HTM#'),
	(20, 'Leka Trading', 'Chandra Leka', 'Owner', '471 Serangoon Loop, Suite #402', 'Singapore', NULL, '0512', 'Singapore', '555-8787', NULL, NULL),
	(24, 'G''day, Mate', 'Wendy Mackenzie', 'Sales Representative', '170 Prince Edward Parade Hunter''s Hill', 'Sydney', 'NSW', '2042', 'Australia', '(02) 555-5914', '(02) 555-4873', 'G''day Mate (on the World Wide Web)#http://www.microsoft.com/accessdev/sampleapps/gdaymate.htm#');

INSERT INTO [Products] VALUES
	(1, 'Chai', 1, 1, '10 boxes x 20 bags', 18, 39, 0, 10, 0),
	(2, 'Chang', 1, 1, '24 - 12 oz bottles', 19, 17, 40, 25, 0),
	(3, 'Aniseed Syrup', 1, 2, '12 - 550 ml bottles', 10, 13, 70, 25, 0),
	(4, 'Chef Anton''s Cajun Seasoning', 2, 2, '48 - 6 oz jars', 22, 53, 0, 0, 0),
	(5, 'Chef Anton''s Gumbo Mix', 2, 2, '36 boxes', 21.35, 0, 0, 0, 1),
	(6, 'Grandma''s Boysenberry Spread', 3, 2, '12 - 8 oz jars', 25, 120, 0, 25, 0),
	(7, 'Uncle Bob''s Organic Dried Pears', 3, 7, '12 - 1 lb pkgs.', 30, 15, 0, 10, 0),
	(8, 'Northwoods Cranberry Sauce', 3, 2, '12 - 12 oz jars', 40, 6, 0, 0, 0),
	(11, 'Queso Cabrales', 5, 4, '1 kg pkg.', 21, 22, 30, 30, 0),
	(14, 'Tofu', 6, 7, '40 - 100 g pkgs.', 23.25, 35, 0, 0, 0),
	(42, 'Singaporean Hokkien Fried Mee', 20, 5, '32 - 1 kg pkgs.', 14, 26, 0, 0, 1),
	(51, 'Manjimup Dried Apples', 24, 7, '50 - 300 g pkgs.', 53, 20, 0, 10, 0),
	(72, 'Mozzarella di Giovanni', 14, 4, '24 - 200 g pkgs.', 34.8, 14, 0, 0, 0);

INSERT INTO [Orders] VALUES
	(10248, 'VINET', 5, '1996-07-04 00:00:00', '1996-08-01 00:00:00', '1996-07-16 00:00:00', 3, 32.38, 'Vins et alcools Chevalier', '59 rue de l''Abbaye', 'Reims', NULL, '51100', 'France'),
	(10249, 'TOMSP', 6, '1996-07-05 00:00:00', '1996-08-16 00:00:00', '1996-07-10 00:00:00', 1, 11.61, 'Toms Spezialitäten', 'Luisenstr. 48', 'Münster', NULL, '44087', 'Germany'),
	(10692, 'ALFKI', 4, '1997-10-03 00:00:00', '1997-10-31 00:00:00', '1997-10-13 00:00:00', 2, 61.02, 'Alfred''s Futterkiste', 'Obere Str. 57', 'Berlin', NULL, '12209', 'Germany'),
	(10702, 'ALFKI', 4, '1997-10-13 00:00:00', '1997-11-24 00:00:00', '1997-10-21 00:00:00', 1, 23.94, 'Alfred''s Futterkiste', 'Obere Str. 57', 'Berlin', NULL, '12209', 'Germany');

INSERT INTO [Order Details] VALUES
	(10248, 11, 14, 12, 0),
	(10248, 42, 9.8, 10, 0),
	(10248, 72, 34.8, 5, 0),
	(10249, 14, 18.6, 9, 0),
	(10249, 51, 42.4, 40, 0),
	(10702, 3, 10, 6, 0);
