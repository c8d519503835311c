/*
 * Round-trips Item arrays through LinqSerializer as XML and checks the root element name and the
 * names read back.
 */
using System.Linq;
using System.Xml.Linq;

using Xunit;

namespace TELTATRO.LinqKit.Tests
{
	public class LinqSerializerTests
	{
		private static readonly Item[] smItems = { new Item { Id = 1, Name = "apple" }, new Item { Id = 2, Name = "pear" } };

		[Theory]
		[InlineData(null, "Items")]
		[InlineData("Basket", "Basket")]
		public void EntitiesReadBackUnderTheDefaultAndAGivenRoot(string root, string expected)
		{
			// A null case picks the parameterless constructor, whose root element the test expects
			// to be "Items".
			LinqSerializer<Item> serializer = root==null ? new LinqSerializer<Item>() : new LinqSerializer<Item>(root);
			string xml = serializer.ToXmlString(smItems);

			Assert.Equal(expected, XDocument.Parse(xml).Root.Name.LocalName);
			Assert.Equal(new[] { "apple", "pear" }, serializer.ToEnumerable(xml).Select(i => i.Name));
		}

		[Fact]
		public void EmptySequenceReadsBackEmpty()
		{
			LinqSerializer<Item> serializer = new LinqSerializer<Item>();

			// An empty array must still give XML that parses back to no entities.
			Assert.Empty(serializer.ToEnumerable(serializer.ToXmlString(new Item[0])));
		}

		[Fact]
		public void OneEntityIsWrittenWithNoRoot()
		{
			// The single-entity overload writes the entity itself as the root, named after the
			// type.
			XElement entity = XDocument.Parse(new LinqSerializer<Item>().ToXmlString(smItems[1])).Root;

			Assert.Equal("Item", entity.Name.LocalName);
			Assert.Equal("pear", entity.Elements().Single(e => e.Name.LocalName=="Name").Value);
		}
	}
}
