//- Stand-in for the maker's TELTATRO.CoreKit, which can't be had here: where a database lies.
namespace TELTATRO.CoreKit
{
	public interface IUrl
	{
		/// <summary>
		/// The path of the database file.
		/// </summary>
		string Path { get; }
	}
}
