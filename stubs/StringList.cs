//- Stand-in for the maker's TELTATRO.CoreKit, which can't be had here: a list of languages.
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
	public class StringList: List<string>
	{
	}
}
