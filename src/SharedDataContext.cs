/*
 * DataContext that carries pool bookkeeping: a reference count and a stale flag, both reset by
 * Init in every constructor, and a key that hashes the connection string to hex the same way
 * LinqDatabaseWrapper.ContextKey does.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace TELTATRO.LinqKit
{
	public class SharedDataContext: DataContext
	{
		public bool IsStale { get; set; }

		public int RefCount { get; set; }

		public string Key
		{
			get
			{
				return Connection.ConnectionString.GetHashCode().ToString("x");
			}
		}

		public SharedDataContext(string fileOrServerOrConnection)
			:base(fileOrServerOrConnection)
		{
			Init();
		}

		public SharedDataContext(IDbConnection connection)
			:base(connection)
		{
			Init();
		}

		public SharedDataContext(string fileOrServerOrConnection, MappingSource mapping)
			:base(fileOrServerOrConnection, mapping)
		{
			Init();
		}

		public SharedDataContext(IDbConnection connection, MappingSource mapping)
			:base(connection, mapping)
		{
			Init();
		}

		private void Init()
		{
			RefCount = 0;
			IsStale = false;
		}

		public virtual void ClearTableData(string tableName)
		{
			// Doubles closing brackets so the name stays one bracketed identifier, so a]b becomes
			// [a]]b].
			string quotedName = tableName==null ? null : tableName.Replace("]", "]]");
			ExecuteCommand(string.Format("DELETE FROM [{0}]", quotedName));
		}
	}
}
