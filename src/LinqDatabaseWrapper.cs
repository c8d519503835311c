using System;
using System.Collections.Generic;
using System.Threading;

using TELTATRO.CoreKit;
using TELTATRO.SqlKit;

namespace TELTATRO.LinqKit
{
	public class LinqDatabaseWrapper: DatabaseWrapper
	{
		public SharedDataContext DataContext
		{
			get
			{
				// Contexts are pooled by the connection string's hash code, so there is no context
				// without a connection; two strings that hash alike would share one.
				string key = ContextKey;

				if(key==null)
				{
					return null;
				}

				//- A plain context is this wrapper's own and stays out of the pool
				if(ShareDataContexts==false)
				{
					return mDataContext;
				}

				// The lock keeps lookup, creation and stale replacement atomic across all wrappers
				// sharing the static pool.
				lock(DataContexts)
				{
					//- There's no instance for this connection
					if(DataContexts.TryGetValue(key, out mDataContext)==false)
					{
						mDataContext = CreateDataContext();
						DataContexts.Add(key, mDataContext);
					}

					//- There's an instance but it's stale
					else if(mDataContext.IsStale)
					{
						//- Get rid of the stale one
						int count = mDataContext.RefCount;
						mDataContext.Dispose();

						//- Replace it with a new one
						mDataContext = CreateDataContext();
						// The replacement inherits the reference count so holders of the old
						// context still balance their closes against the new one.
						mDataContext.RefCount = count;
						// Stored under the new context's key, which matches the lookup key because
						// both hash the same connection string.
						DataContexts[mDataContext.Key] = mDataContext;
					}
				}

				return mDataContext;
			}
		}

		public bool ShareDataContexts { get; set; }

		public string ContextKey
		{
			get
			{
				string key = null;

				if(Connection!=null)
				{
					// Formatted as lowercase hex, the same form SharedDataContext.Key produces.
					key = Connection.ConnectionString.GetHashCode().ToString("x");
				}

				return key;
			}
		}

		private SharedDataContext mDataContext;
		private static Dictionary<string, SharedDataContext> smDataContexts;

		private static Dictionary<string, SharedDataContext> DataContexts
		{
			get 
			{
				// Created lazily; of two threads here at once, only the first one's dictionary is
				// kept, so all wrappers lock on the same pool.
				if(smDataContexts==null)
				{
					Interlocked.CompareExchange(ref smDataContexts, new Dictionary<string, SharedDataContext>(), null);
				}

				return smDataContexts;
			}
		}

		/// <summary>
		/// With sharing, the context is disposed and removed from the pool only when the last
		/// holder closes; otherwise it is disposed at once.
		/// </summary>
		protected void CloseDataContext()
		{
			lock(DataContexts)
			{
				if(mDataContext!=null)
				{
					bool destroy = false;

					if(ShareDataContexts)
					{
						//- The pooled one, which may have replaced the stale context this wrapper held
						mDataContext = DataContexts[ContextKey];
						mDataContext.RefCount--;
						if(mDataContext.RefCount==0)
						{
							DataContexts.Remove(mDataContext.Key);
							destroy = true;
						}
					}
					else
					{
						destroy = true;
					}

					if(destroy)
					{
						// Dispose failures are swallowed so closing always clears the field.
						try
						{
							mDataContext.Dispose();
						}
						
						catch
						{}

						mDataContext = null;
					}
				}
			}
		}

		public virtual SharedDataContext CreateDataContext()
		{
			return new SharedDataContext(Connection);
		}

		public SharedDataContext CreateSharedDataContext()
		{
			if(ShareDataContexts==false)
			{
				//- Plain Datacontext
				return CreateDataContext();
			}

			//- Shared Datacontext
			lock(DataContexts)
			{
				SharedDataContext sdc = DataContext;

				// Each shared handout adds one reference, released by CloseDataContext.
				sdc.RefCount++;

				return sdc;
			}
		}
		
		public void RenewDataContext()
		{
			// A shared context is also held by other wrappers, so disposing it here would break
			// them.
			if(ShareDataContexts)
			{
				throw new InvalidOperationException("Shared DataContexts cannot be renewed.");
			}

			if(mDataContext!=null)
			{
				mDataContext.Dispose();
			}

			//- Replace it with a new one
			SetDataContext(CreateDataContext());
		}

		public virtual void SetDataContext(SharedDataContext dc)
		{
			if(ShareDataContexts)
			{
				throw new InvalidOperationException("Shared DataContexts cannot be set.");
			}
			
			mDataContext = dc;
		}

		public LinqDatabaseWrapper(IUrl url)
			:base(url)
		{
		}

		public override void Close()
		{
			// The connection closes first, then this wrapper's hold on the context is released.
			base.Close();
			CloseDataContext();
		}

		public override void Connect()
		{
			base.Connect();
			
			//- We've been connected so renew the dc
			mDataContext = CreateSharedDataContext();
		}
	}
}
