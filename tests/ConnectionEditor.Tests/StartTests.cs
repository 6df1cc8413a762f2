/*
 * Opens the editor on the sample file or on a parsed alignment and checks which three chainages
 * the views, the plan view and the table start on, and which layers are listed.
 */
using System.Linq;
using System.Windows.Forms;
using Editor;
using Xunit;
using ZENLARIX.LandXml;

namespace ConnectionEditor.Tests
{
	public class StartTests
	{
		[Fact]
		public void OpensTheSampleAtTheGivenChainage()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Sample, 20))
			{
				Assert.Equal(new[] { 20.0, 40.0, 60.0 }, editor.ShownChainages());
				DrawXYCtrl plan = editor.Find<DrawXYCtrl>("drawXYCtrl");
				Assert.Equal(new[] { 20.0, 40.0, 60.0 }, new[] { plan.CrChainage1, plan.CrChainage2, plan.CrChainage3 }.Select(c => c.Chainage));
				// The table shows the middle station formatted with "0.000" in the current
				// culture.
				Assert.Equal(40.ToString("0.000"), editor.Table(2).Chainage);
				Assert.Equal(new[] { "Pavement", "Subgrade" }, Model.Instance.LayersCtrl.Items.Cast<Layer>().Select(l => l.Name));
			}
		}

		[Fact]
		public void OpensTheFirstChainagesWithoutAStart()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Sample))
			{
				Assert.Equal(new[] { 0.0, 20.0, 40.0 }, editor.ShownChainages());
			}
		}

		[Fact]
		public void OpensAsAHostWouldOnItsAlignment()
		{
			XmlAlignment alignment = LandXml.Parse(System.IO.File.ReadAllText(LandXml.Sample));
			// 70 lies between stations, and the views start at 60, the station below it.
			using (OpenEditor editor = new OpenEditor(new ConnectionEditorDlg(alignment, 70)))
			{
				Assert.Same(alignment, editor.Alignment);
				Assert.Equal(new[] { 60.0, 80.0, 100.0 }, editor.ShownChainages());
			}
		}

		[Fact]
		public void TheLastChainageOfASingleSectionIsThatSection()
		{
			string xml = LandXml.File(LandXml.Alignment(LandXml.Section(5, LandXml.Layer("P", "-1 1", "1 1"))));
			using (OpenEditor editor = new OpenEditor(LandXml.Write(xml)))
			{
				// With one station, the last-chainage button leaves it in view 1 and the other
				// views empty, which ShownChainages reports as NaN.
				editor.Find<ToolStripButton>("tsChLast").PerformClick();
				Assert.Equal(new[] { 5.0, double.NaN, double.NaN }, editor.ShownChainages());
			}
		}
	}
}
