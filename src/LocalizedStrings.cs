/*
 * Forwards each lookup to StringManager with typeof(LocalizedStrings) as the type argument, so
 * every string is looked up against this class.
 */
using TELTATRO.CoreKit;

namespace TELTATRO.LinqKit
{
	internal abstract class LocalizedStrings: StringManager
	{
		public static string Get(int id, string s)
		{
			return StringManager.Get(typeof(LocalizedStrings), id, s);
		}

		public static string Get(StringList langs, int id, string s)
		{
			return StringManager.Get(langs, typeof(LocalizedStrings), id, s);
		}

		public static string GetSL(int id, string s)
		{
			return StringManager.GetSL(typeof(LocalizedStrings), id, s);
		}
	}
}
