/*
 * Runs predicates built from True and False seeds as real queries against SQLite.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using Xunit;

namespace TELTATRO.LinqKit.Tests
{
	public class PredicateBuilderTests: Shop
	{
		[Fact]
		public void SeedsCombinedWithAndAndOrFilterAQuery()
		{
			LinqDatabaseWrapper wrapper = Connect(false);
			SharedDataContext dc = wrapper.DataContext;
			dc.Log = new DebugTextWriter();
			AddItems(dc, "apple", "pear", "plum", "peach");

			// Of apple(1), pear(2), plum(3) and peach(4), id 1 or a "pe" prefix keeps apple, pear
			// and peach.
			Expression<Func<Item, bool>> either = PredicateBuilder.False<Item>().Or(i => i.Id==1).Or(i => i.Name.StartsWith("pe"));
			// Id>1 then drops apple.
			Expression<Func<Item, bool>> both = PredicateBuilder.True<Item>().And(either).And(i => i.Id>1);

			Assert.Equal(new[] { "apple", "pear", "peach" }, dc.GetTable<Item>().Where(either).Select(i => i.Name));
			Assert.Equal(new[] { "pear", "peach" }, dc.GetTable<Item>().Where(both).Select(i => i.Name));
			wrapper.Close();
		}
	}
}
