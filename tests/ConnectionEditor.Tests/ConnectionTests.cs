/*
 * Drives the connection tools of an open editor over small two- or three-station LandXML files and
 * checks the links, continuations and interpolations that result. Each test opens the editor
 * through OpenEditor, then either picks vertices in views 1 and 2 or enables automatic rules on
 * MainCtrl. It then reads the CrConnections of layer P at the second station and turns them into
 * sorted "back>front" offset strings for comparison.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Editor;
using Xunit;
using ZENLARIX.LandXml;

namespace ConnectionEditor.Tests
{
	public class ConnectionTests
	{
		/// <summary>
		/// Two chainages of layer P: back offsets -5, -1, 2, 6 and front offsets -5.5, 1, 2.0003, 7.
		/// </summary>
		private static readonly string Pair = LandXml.File(LandXml.Alignment(
			LandXml.Section(0, LandXml.Layer("P", "E1 -5 1", "M -1 1", "2 1", "E2 6 1")),
			LandXml.Section(10, LandXml.Layer("P", "-5.5 1", "M 1 1", "E2 2.0003 1", "7 1"))));

		/// <summary>
		/// Reads index 1 by default, the second station, which holds the connections between the
		/// first two views in these tests.
		/// </summary>
		private static CrConnections Connections(OpenEditor editor, int chainage = 1, string layer = "P")
		{
			return editor.Alignment.CrossSects.ChainageCollection[chainage].GetLayer(layer).CrConnections;
		}

		private static string Format(IEnumerable<CrVertexConnection> connections, bool sorted = true)
		{
			// Writes each connection as back offset, '>', then front offset, leaving the front
			// empty when there is no front vertex, so a continuation of offset 2 reads "2>".
			// Invariant culture keeps "-5.5" the same on any machine.
			IEnumerable<string> texts = connections.Select(c => c.CrVertexBack.Offset.ToString(CultureInfo.InvariantCulture) + ">"
				+ (c.CrVertexFront == null ? "" : c.CrVertexFront.Offset.ToString(CultureInfo.InvariantCulture)));
			// Ordinal sorting makes the text independent of collection order; "-1>1" sorts before
			// "-5>-5.5" because '1' comes before '5'.
			return string.Join(" ", sorted ? texts.OrderBy(t => t, System.StringComparer.Ordinal) : texts);
		}

		private static string AutoConnected(OpenEditor editor)
		{
			CrConnections connections = Connections(editor);
			// Joins the rule-made interpolations and continuations; hand links are kept in
			// LinkCollection and are left out here.
			return Format(connections.InterpolateCollection.Concat(connections.ContinueCollection));
		}

		[Fact]
		public void ConnectThenDisconnectTwoSelectedVertices()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Pair)))
			{
				// Vertex 0 of view 1 is offset -5 at station 0, and vertex 1 of view 2 is offset 1
				// at station 10, hence "-5>1".
				editor.Select(1, 0);
				editor.Select(2, 1);
				Assert.True(editor.Action("tsConnect").Enabled);
				Assert.False(editor.Action("tsDisconnect").Enabled);

				editor.Click("tsConnect");
				Assert.Equal("-5>1", Format(Connections(editor).LinkCollection));
				// Once the pair is linked, connect is disabled and disconnect enabled;
				// disconnecting flips them back.
				Assert.False(editor.Action("tsConnect").Enabled);
				Assert.True(editor.Action("tsDisconnect").Enabled);

				editor.Click("tsDisconnect");
				Assert.Empty(Connections(editor).LinkCollection);
				Assert.True(editor.Action("tsConnect").Enabled);
			}
		}

		[Fact]
		public void ContinueThenBreakTheSelectedVertex()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Pair)))
			{
				// Vertex 2 of station 0 is the unnamed offset 2; continuing it adds a continuation
				// with no front vertex.
				editor.Select(1, 2);
				Assert.True(editor.Action("tsContinue").Enabled);
				Assert.False(editor.Action("tsDiscontinue").Enabled);

				editor.Click("tsContinue");
				Assert.Equal("2>", Format(Connections(editor).ContinueCollection));
				Assert.False(editor.Action("tsContinue").Enabled);
				Assert.True(editor.Action("tsDiscontinue").Enabled);

				editor.Click("tsDiscontinue");
				Assert.Empty(Connections(editor).ContinueCollection);
			}
		}

		/// <summary>
		/// By name pairs M with M and E2 with E2; by offset pairs only 2 with 2.0003; by ends pairs
		/// the first and last vertices; by proximity pairs all four; continue-unconnected gives
		/// every back vertex a continuation with no front.
		/// </summary>
		[Theory]
		[InlineData(MainCtrl.ConnectionRules.ByName, "-1>1 6>2.0003")]
		[InlineData(MainCtrl.ConnectionRules.ByOffset, "2>2.0003")]
		[InlineData(MainCtrl.ConnectionRules.ByEnds, "-5>-5.5 6>7")]
		[InlineData(MainCtrl.ConnectionRules.ByProximity, "-1>1 -5>-5.5 2>2.0003 6>7")]
		[InlineData(MainCtrl.ConnectionRules.ContinueUnconnected, "-1> -5> 2> 6>")]
		public void EachRuleConnectsItsVertices(MainCtrl.ConnectionRules rule, string expected)
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Pair)))
			{
				editor.MainCtrl.EnableRule(rule);
				editor.MainCtrl.AutoConnectAll();
				Assert.Equal(expected, AutoConnected(editor));
			}
		}

		[Fact]
		public void RulesLeaveHandConnectionsAndTheirVerticesAlone()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Pair)))
			{
				// Hand link from offset -5 to offset 7; proximity then has only the other three
				// vertices on each side, so 6 ends up with -5.5.
				editor.Select(1, 0);
				editor.Select(2, 3);
				editor.Click("tsConnect");

				editor.MainCtrl.EnableRule(MainCtrl.ConnectionRules.ByProximity);
				editor.MainCtrl.AutoConnectAll();

				Assert.Equal("-5>7", Format(Connections(editor).LinkCollection));
				Assert.Equal("-1>1 2>2.0003 6>-5.5", AutoConnected(editor));
			}
		}

		[Fact]
		public void RulesRunByPriorityThenInListOrder()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Pair)))
			{
				// Enabled in this order, names run first and take 6>2.0003, so ends cannot pair 6
				// with 7.
				editor.MainCtrl.EnableRule(MainCtrl.ConnectionRules.ByName);
				editor.MainCtrl.EnableRule(MainCtrl.ConnectionRules.ByEnds);
				editor.MainCtrl.AutoConnectAll();
				Assert.Equal("-1>1 -5>-5.5 2>7 6>2.0003", AutoConnected(editor));

				editor.MainCtrl.DisconnectAll();
				editor.MainCtrl.DisableRules();
				// The end linker, given 0, runs before the name linker, given 1, although it is
				// added after it. Ends take 6>7, so E2 finds no free partner, and 2 stays
				// unconnected.
				List<VertexLinker> rules = editor.Alignment.CrossSects.Helper.AutoConnectRules;
				rules.Add(new NameVertexLinker(1));
				rules.Add(new EndVertexLinker(0));
				editor.MainCtrl.AutoConnectAll();
				Assert.Equal("-1>1 -5>-5.5 6>7", AutoConnected(editor));
			}
		}

		[Fact]
		public void DisconnectAllRemovesEveryConnectionOfTheVisibleLayersOnly()
		{
			// Layer S has the same two vertices at both stations, so the end rule interpolates
			// -2>-2 and 2>2 there.
			string s = LandXml.Layer("S", "-2 0", "2 0");
			string xml = LandXml.File(LandXml.Alignment(
				LandXml.Section(0, LandXml.Layer("P", "-1 1", "0 1", "1 1"), s),
				LandXml.Section(10, LandXml.Layer("P", "-1 1", "1 1"), s)));
			using (OpenEditor editor = new OpenEditor(LandXml.Write(xml)))
			{
				// Hand link from -1 at station 0 to 1 at station 10; the rules then pair 0 with -1
				// and continue 1.
				editor.Select(1, 0);
				editor.Select(2, 1);
				editor.Click("tsConnect");
				editor.MainCtrl.EnableRule(MainCtrl.ConnectionRules.ByEnds);
				editor.MainCtrl.EnableRule(MainCtrl.ConnectionRules.ContinueUnconnected);
				editor.MainCtrl.AutoConnectAll();
				Assert.Equal("-1>1", Format(Connections(editor).LinkCollection));
				Assert.Equal("0>-1 1>", AutoConnected(editor));

				((Layer)Model.Instance.LayersCtrl.Items[1]).IsVisible = false;
				// With the second toolbox layer hidden, only layer P loses its links,
				// interpolations and continuations, and S keeps its two.
				editor.MainCtrl.DisconnectAll();

				CrConnections p = Connections(editor);
				Assert.Empty(p.LinkCollection.Concat(p.InterpolateCollection).Concat(p.ContinueCollection));
				Assert.Equal("-2>-2 2>2", Format(Connections(editor, 1, "S").InterpolateCollection));
			}
		}

		[Fact]
		public void AutonamingFollowsTheConnections()
		{
			string xml = LandXml.File(LandXml.Alignment(
				LandXml.Section(0, LandXml.Layer("P", "-1 1", "1 1")),
				LandXml.Section(10, LandXml.Layer("P", "-1 1", "0 1", "1 1")),
				LandXml.Section(20, LandXml.Layer("P", "0 1"))));
			using (OpenEditor editor = new OpenEditor(LandXml.Write(xml)))
			{
				// Links offset 1 at station 0 to offset -1 at station 10, so both get P:2. Every
				// other vertex gets the next number in station and vertex order, up to P:5 for the
				// lone vertex at station 20.
				editor.Select(1, 1);
				editor.Select(2, 0);
				editor.Click("tsConnect");
				editor.Click("tsAutonaming");

				Assert.Equal(new[] { "P:1", "P:2", "P:2", "P:3", "P:4", "P:5" }, editor.Alignment.CrossSects.ChainageCollection
					.SelectMany(c => c.GetLayer("P").CrVertexCollection).Select(v => v.Name));
			}
		}
	}
}
