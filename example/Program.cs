/*
 * Opens the SQLite file named by the first argument through a wrapper with context sharing
 * switched on, and runs raw SQL on the shared context to create the table and add one row per
 * later argument. It then builds a LINQ filter from predicates joined with Or, reads the matching
 * rows, and turns them into XML and back again.
 */
using System;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using TELTATRO.CoreKit;

namespace TELTATRO.LinqKit.Example
{
	/// <summary>
	/// The same class carries LINQ to SQL mapping and data contract attributes, so query results go
	/// straight to the serializer.
	/// </summary>
	[Table(Name="Items")]
	[DataContract]
	public class Item
	{
		/// <summary>
		/// IsDbGenerated matches the insert below, which leaves Id out so SQLite numbers the row
		/// itself.
		/// </summary>
		[Column(IsPrimaryKey=true, IsDbGenerated=true)]
		[DataMember]
		public int Id { get; set; }

		[Column]
		[DataMember]
		public string Name { get; set; }
	}

	//- Stores the names given on the command line in a SQLite file, prints those that start with
	//- "p" and the first row as XML, then clears the table again.

	public static class Program
	{
		public static int Main(string[] args)
		{
			if(args.Length==0)
			{
				Console.WriteLine("usage: Example.exe DATABASE-FILE [NAME...]");
				return 1;
			}

			// GetFullPath makes a relative argument absolute, so the text forms a valid file URL.
			LinqDatabaseWrapper wrapper = new LinqDatabaseWrapper(new Url("file://" + Path.GetFullPath(args[0])));
			wrapper.ShareDataContexts = true;
			wrapper.Connect();

			SharedDataContext dc = wrapper.DataContext;
			dc.Log = new DebugTextWriter();
			dc.ExecuteCommand("CREATE TABLE IF NOT EXISTS Items (Id INTEGER PRIMARY KEY, Name TEXT)");

			foreach(string name in args.Skip(1))
			{
				dc.ExecuteCommand("INSERT INTO Items (Name) VALUES ({0})", name);
			}

			// The cast to int? makes Min give null on an empty table instead of throwing, and then
			// i.Id==first matches no row.
			int? first = dc.GetTable<Item>().Min(i => (int?)i.Id);
			// False is the seed for an Or chain; in an empty table, names "pear" "apple" get ids 1
			// and 2, so only pear is chosen.
			Expression<Func<Item, bool>> chosen = PredicateBuilder.False<Item>()
				.Or(i => i.Name.StartsWith("p"))
				.Or(i => i.Id==first);

			LinqSerializer<Item> serializer = new LinqSerializer<Item>();
			string xml = serializer.ToXmlString(dc.GetTable<Item>().Where(chosen).ToArray());
			Console.WriteLine(xml);
			Console.WriteLine("{0} items read back", serializer.ToEnumerable(xml).Count());

			// Only the rows go; the table stays, which is why CREATE uses IF NOT EXISTS.
			dc.ClearTableData("Items");
			wrapper.Close();
			return 0;
		}
	}
}
