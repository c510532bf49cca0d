using System;
using System.Collections;
using System.Data;

namespace DIALOG.Framework
{
	/// <summary>
	/// Raised by a collection when an item has been added to it.
	/// </summary>
	public delegate void ItemAddedDelegate(IDataItem item);

	/// <summary>
	/// A single row of a table, as every XItem class offers it to the framework.
	/// </summary>
	public interface IDataItem
	{
		/// <summary>The collection that created this item.</summary>
		IDataCollection Collection {get;}

		/// <summary>The row holding the values of this item.</summary>
		DataRow DataRow {get;set;}

		/// <summary>The child collections loaded through this item.</summary>
		ArrayList ActiveCollections {get;}

		/// <summary>The parent items of this item.</summary>
		ArrayList ActiveParents {get;}
	}

	/// <summary>
	/// A collection of items of one table, as every XCollection class offers it to the framework.
	/// </summary>
	public interface IDataCollection
	{
		/// <summary>The DataSet holding the rows of the collection.</summary>
		DataSet DataSet {get;set;}

		/// <summary>The table of the DataSet holding the rows of the collection.</summary>
		DataTable BaseTable {get;set;}

		/// <summary>The items of the collection.</summary>
		IList Items {get;}

		/// <summary>The item whose child collection this is.</summary>
		IDataItem ParentItem {get;set;}
	}

	/// <summary>
	/// The database servers the framework can be generated for.
	/// </summary>
	public enum Provider
	{
		SQLServer
	}
}
