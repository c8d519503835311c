//- Stand-in for the maker's TELTATRO.SqlKit, which can't be had here. The maker's kit talks to
//- SQL Server; this one opens a SQLite file through Mono.Data.Sqlite, which Mono's machine.config
//- registers.
using System.Data.Common;

using TELTATRO.CoreKit;

namespace TELTATRO.SqlKit
{
	public class DatabaseWrapper
	{
		private IUrl mUrl;

		/// <summary>
		/// Null until connected.
		/// </summary>
		public DbConnection Connection { get; private set; }

		public DatabaseWrapper(IUrl url)
		{
			mUrl = url;
		}

		public virtual void Connect()
		{
			DbConnection connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection();
			connection.ConnectionString = "Data Source=" + mUrl.Path;
			connection.Open();
			Connection = connection;
		}

		public virtual void Close()
		{
			if(Connection!=null)
			{
				Connection.Close();
			}
		}
	}
}
