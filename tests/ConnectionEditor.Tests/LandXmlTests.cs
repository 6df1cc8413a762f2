/*
 * Parses small LandXML files through the test helper and checks the alignment model it builds:
 * chainages, layer names, vertices, the next-chainage lookup and renaming a vertex over several
 * stations.
 */
using System.Linq;
using Xunit;
using ZENLARIX.LandXml;

namespace ConnectionEditor.Tests
{
	public class LandXmlTests
	{
		private static string Vertices(CrLayer layer)
		{
			return string.Join(" ", layer.CrVertexCollection.Select(v => v.Name + "(" + v.Offset + ";" + v.Height + ")"));
		}

		[Fact]
		public void ReadsChainagesLayersAndVerticesOfTheAlignment()
		{
			// Sections are written at 20 then 0, with an unrelated Feature between them; the
			// chainages come out as 0, 20, and the Feature adds none.
			XmlAlignment alignment = LandXml.Parse(LandXml.File(LandXml.Alignment(
				LandXml.Section(20, LandXml.Layer("S", "-4 1.5", "4 1.5")),
				"<Feature name='skipped'/>",
				LandXml.Section(0, LandXml.Layer("P", "A -3.5 10.25", "0 10.5"), LandXml.Layer("S", "B -4 1")))));

			XmlCrossSects crossSects = alignment.CrossSects;
			Assert.Equal(new[] { 0.0, 20.0 }, crossSects.ChainageCollection.Select(c => c.Chainage));
			Assert.Equal(new[] { "P", "S" }, crossSects.LayerNameCollection);
			// An unnamed point shows nothing before its bracket, as in "(0;10.5)".
			Assert.Equal("A(-3.5;10.25) (0;10.5)", Vertices(crossSects.ChainageCollection[0].GetLayer("P")));
			Assert.Equal("B(-4;1)", Vertices(crossSects.ChainageCollection[0].GetLayer("S")));
			// Station 20 has only S, so asking it for P gives null; an alignment with no
			// CrossSects leaves CrossSects null.
			Assert.Null(crossSects.ChainageCollection[1].GetLayer("P"));
			Assert.Null(LandXml.Parse(LandXml.File("<Alignment name='none'/>")).CrossSects);
		}

		[Theory]
		[InlineData("<LandXML><Alignments><Alignment name='A'/><Alignment name='B'/></Alignments></LandXML>")]
		[InlineData("<LandXML><Alignments><Alignment name='A'><CrossSects></Alignment></Alignments></LandXML>")]
		public void LeavesTheAlignmentUnsetWithoutExactlyOneReadableAlignment(string xml)
		{
			// Two alignments, or an unclosed CrossSects element, both give a null alignment rather
			// than a thrown exception.
			Assert.Null(LandXml.Parse(xml));
		}

		[Fact]
		public void NextChainageIsTheFirstPastTheStation()
		{
			XmlCrossSects crossSects = LandXml.Parse(LandXml.File(LandXml.Alignment(
				LandXml.Section(0), LandXml.Section(20), LandXml.Section(40)))).CrossSects;

			// The next chainage lies strictly past the station: 20 gives 40, 5 gives 20, and the
			// last station, 40, gives null.
			Assert.Equal(40, crossSects.GetChainageNext(20).Chainage);
			Assert.Equal(20, crossSects.GetChainageNext(5).Chainage);
			Assert.Null(crossSects.GetChainageNext(40));
		}

		[Fact]
		public void RenameVertexCoversTheRangeAndTheEditedChainage()
		{
			string layer = LandXml.Layer("P", "X 0 1", "Y 1 1");
			XmlCrossSects crossSects = LandXml.Parse(LandXml.File(LandXml.Alignment(
				LandXml.Section(0, layer), LandXml.Section(20, layer), LandXml.Section(40, layer), LandXml.Section(60, layer)))).CrossSects;

			// The count of 3 and the names show stations 0, 40 and 60 renamed from X to Z, while
			// 20 keeps X; vertex Y is untouched everywhere.
			int renamed = crossSects.RenameVertex("P", 0, 40, 60, "X", "Z");

			Assert.Equal(3, renamed);
			Assert.Equal(new[] { "Z", "X", "Z", "Z" }, crossSects.ChainageCollection.Select(c => c.GetLayer("P").CrVertexCollection[0].Name));
			Assert.All(crossSects.ChainageCollection, c => Assert.Equal("Y", c.GetLayer("P").CrVertexCollection[1].Name));
		}
	}
}
