using System.IO;
using System.Text;

namespace TELTATRO.LinqKit
{
	//- The DebugTextWriter is used to discard output from LINQ debug stream.

	public class DebugTextWriter: TextWriter
	{
		public override void Write(char[] buffer, int index, int count)
		{}
		public override void Write(string value)
		{}

		public override Encoding Encoding
		{
			get { return Encoding.Default; }
		}
	}
}
