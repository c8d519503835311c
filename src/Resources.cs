/*
 * Declares an empty public Resources class with a parameterless constructor.
 */
namespace TELTATRO.LinqKit
{
	public class Resources
	{
		public Resources()
		{
		}
	}
}
