/*
 * Checks the wrapper's context lifetime against a real SQLite file, using the helpers of the Shop
 * base class. With sharing off, each wrapper owns a context that it can renew or replace. With
 * sharing on, wrappers for the same file get one context whose RefCount grows with each handout,
 * and it is disposed only after the last wrapper closes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xunit;

namespace TELTATRO.LinqKit.Tests
{
	public class LinqDatabaseWrapperTests: Shop
	{
		/// <summary>
		/// Count forces a query, and Assert.Throws wants exactly Exception, not a subclass, with
		/// this message.
		/// </summary>
		private static void AssertDisposed(SharedDataContext dc)
		{
			Exception e = Assert.Throws<Exception>(() => dc.GetTable<Item>().Count());
			Assert.Equal("DataContext accessed after Dispose.", e.Message);
		}

		[Fact]
		public void WrapperRunsCommandAndQueryAndCloseReleasesTheContext()
		{
			LinqDatabaseWrapper wrapper = Connect(false);
			SharedDataContext dc = wrapper.DataContext;

			AddItems(dc, "apple", "pear");
			// AddItems numbers rows from 1, so id 2 is the second name.
			Assert.Equal("pear", dc.GetTable<Item>().Single(i => i.Id==2).Name);

			wrapper.Close();
			AssertDisposed(dc);
		}

		[Fact]
		public void PlainWrappersInTurnEachGetALiveContext()
		{
			LinqDatabaseWrapper first = Connect(false);
			AddItems(first.DataContext, "apple");
			first.Close();

			LinqDatabaseWrapper second = Connect(false);
			Assert.Equal(1, second.DataContext.GetTable<Item>().Count());
			second.Close();
		}

		[Fact]
		public void PlainWrapperRenewsAndSetsItsContext()
		{
			LinqDatabaseWrapper wrapper = Connect(false);
			SharedDataContext old = wrapper.DataContext;
			AddItems(old, "apple");

			// Both the renewed context and the one set below read the same file, so the row added
			// earlier is still counted.
			wrapper.RenewDataContext();
			Assert.NotSame(old, wrapper.DataContext);
			Assert.Equal(1, wrapper.DataContext.GetTable<Item>().Count());

			SharedDataContext given = wrapper.CreateDataContext();
			wrapper.SetDataContext(given);
			Assert.Same(given, wrapper.DataContext);
			Assert.Equal(1, given.GetTable<Item>().Count());
			wrapper.Close();
		}

		[Fact]
		public void SharingWrappersHoldOneCountedContextUntilTheLastCloses()
		{
			LinqDatabaseWrapper first = Connect(true);
			LinqDatabaseWrapper second = Connect(true);
			SharedDataContext dc = first.DataContext;

			// Two sharing wrappers on one URL get the very same object, and each connect adds one
			// to the count.
			Assert.Same(dc, second.DataContext);
			Assert.Equal(2, dc.RefCount);

			AddItems(dc, "apple");
			first.Close();
			// After one of two closes, the context still answers queries.
			Assert.Equal(1, dc.GetTable<Item>().Count());

			second.Close();
			AssertDisposed(dc);

			// Once the count has fallen to zero, the next connect gets a new context with count 1,
			// and each CreateSharedDataContext call returns that object and adds one.
			LinqDatabaseWrapper third = Connect(true);
			SharedDataContext fresh = third.DataContext;
			Assert.NotSame(dc, fresh);
			Assert.Equal(1, fresh.RefCount);
			Assert.Same(fresh, third.CreateSharedDataContext());
			Assert.Equal(2, fresh.RefCount);
			third.Close();
		}

		[Fact]
		public void HandoutsFromTwoThreadsAreAllCounted()
		{
			LinqDatabaseWrapper wrapper = Connect(true);
			Action handOut = () =>
			{
				for(int i = 0; i<100000; i++)
				{
					wrapper.CreateSharedDataContext();
				}
			};
			Task other = Task.Run(handOut);

			handOut();
			other.Wait();
			// 1 from Connect plus 2 × 100000 handouts; an increment lost to a race would leave the
			// count lower.
			Assert.Equal(200001, wrapper.DataContext.RefCount);
			wrapper.Close();
		}

		[Fact]
		public void StalePooledContextIsReplacedAndKeepsTheCount()
		{
			LinqDatabaseWrapper first = Connect(true);
			LinqDatabaseWrapper second = Connect(true);
			SharedDataContext stale = first.DataContext;

			AddItems(stale, "apple");
			// Marking the context stale makes the next DataContext read swap in a new one that
			// keeps the count of 2 and disposes the old one.
			stale.IsStale = true;
			SharedDataContext fresh = first.DataContext;

			Assert.NotSame(stale, fresh);
			Assert.Equal(2, fresh.RefCount);
			Assert.Equal(1, fresh.GetTable<Item>().Count());
			AssertDisposed(stale);
			second.Close();
			first.Close();
			AssertDisposed(fresh);
		}

		[Fact]
		public void SharingWrapperRefusesRenewAndSet()
		{
			LinqDatabaseWrapper wrapper = Connect(true);

			// A sharing wrapper throws InvalidOperationException for both calls.
			Assert.Throws<InvalidOperationException>(() => wrapper.RenewDataContext());
			Assert.Throws<InvalidOperationException>(() => wrapper.SetDataContext(wrapper.CreateDataContext()));
			wrapper.Close();
		}

		[Fact]
		public void ClearTableDataDeletesEveryRowOfANameWithASpace()
		{
			LinqDatabaseWrapper wrapper = Connect(true);
			SharedDataContext dc = wrapper.DataContext;

			// Brackets quote a name with a space, while ClearTableData is given the bare name.
			dc.ExecuteCommand("CREATE TABLE [Shop Items] (Id INTEGER)");
			dc.ExecuteCommand("INSERT INTO [Shop Items] VALUES (1), (2)");
			dc.ClearTableData("Shop Items");

			// SQLite's COUNT(*) comes back as a 64-bit value, hence long and 0L.
			Assert.Equal(0L, dc.ExecuteQuery<long>("SELECT COUNT(*) FROM [Shop Items]").Single());
			wrapper.Close();
		}
	}
}
