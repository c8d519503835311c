//- Stand-in for the maker's TELTATRO.CoreKit, which can't be had here: an IUrl from a file URL
//- such as file:///tmp/shop.db.
using System;

namespace TELTATRO.CoreKit
{
	public class Url: IUrl
	{
		private Uri mUri;

		public string Path
		{
			get { return mUri.LocalPath; }
		}

		public Url(string url)
		{
			mUri = new Uri(url);
		}
	}
}
