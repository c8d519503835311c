/*
 * Base class for the database tests: each instance makes its own temporary folder and deletes it
 * in Dispose, so tests never share a database file.
 */
using System;
using System.Data.Linq.Mapping;
using System.IO;
using System.Runtime.Serialization;

using TELTATRO.CoreKit;
using Xunit;

//- The wrappers share one static pool of contexts.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.LinqKit.Tests
{
	[Table(Name="Items")]
	[DataContract]
	public class Item
	{
		/// <summary>
		/// Id is not database-generated here, because AddItems supplies each value.
		/// </summary>
		[Column(IsPrimaryKey=true)]
		[DataMember]
		public int Id { get; set; }

		[Column]
		[DataMember]
		public string Name { get; set; }
	}

	/// <summary>
	/// Connects wrappers to a SQLite file in a temporary folder of each test's own.
	/// </summary>
	public abstract class Shop: IDisposable
	{
		/// <summary>
		/// Format "N" gives 32 hex digits with no hyphens, which is a valid folder name.
		/// </summary>
		private string mFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		protected Shop()
		{
			Directory.CreateDirectory(mFolder);
		}

		public void Dispose()
		{
			// Deleting recursively also removes shop.db inside the folder.
			Directory.Delete(mFolder, true);
		}

		protected LinqDatabaseWrapper Connect(bool share)
		{
			LinqDatabaseWrapper wrapper = new LinqDatabaseWrapper(new Url("file://" + Path.Combine(mFolder, "shop.db")));
			wrapper.ShareDataContexts = share;
			wrapper.Connect();
			return wrapper;
		}

		protected static void AddItems(SharedDataContext dc, params string[] names)
		{
			// Without IF NOT EXISTS, a second call on the same file throws, so call this once per
			// database.
			dc.ExecuteCommand("CREATE TABLE Items (Id INTEGER PRIMARY KEY, Name TEXT)");
			for(int i = 0; i<names.Length; i++)
			{
				dc.ExecuteCommand("INSERT INTO Items (Id, Name) VALUES ({0}, {1})", i + 1, names[i]);
			}
		}
	}
}
