/*
 * Abstract base whose only constructor is protected, so only subclasses create instances.
 */
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Linq.Expressions;

using TELTATRO.CoreKit;

namespace TELTATRO.LinqKit
{
	public abstract class LinqHelpers
	{
		protected LinqHelpers()
		{}
	}
}
