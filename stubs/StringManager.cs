//- Stand-in for the maker's TELTATRO.CoreKit, which can't be had here: looks strings up by id
//- among the string resources named after a type, and decodes nothing.
using System;
using System.Globalization;
using System.Resources;

namespace TELTATRO.CoreKit
{
	public abstract class StringManager
	{
		public static string Get(Type type, int id, string s)
		{
			return Find(type, CultureInfo.CurrentUICulture, true, id) ?? s;
		}

		/// <summary>
		/// Tries each language of the list in turn.
		/// </summary>
		public static string Get(StringList langs, Type type, int id, string s)
		{
			foreach(string lang in langs)
			{
				string found = Find(type, new CultureInfo(lang), false, id);

				if(found!=null)
				{
					return found;
				}
			}

			return s;
		}

		/// <summary>
		/// Looks in the neutral (source-language) resources.
		/// </summary>
		public static string GetSL(Type type, int id, string s)
		{
			return Find(type, CultureInfo.InvariantCulture, false, id) ?? s;
		}

		private static string Find(Type type, CultureInfo culture, bool tryParents, int id)
		{
			try
			{
				ResourceSet set = new ResourceManager(type).GetResourceSet(culture, true, tryParents);
				return set==null ? null : set.GetString(id.ToString(CultureInfo.InvariantCulture));
			}

			catch(MissingManifestResourceException)
			{
				return null;
			}
		}
	}
}
