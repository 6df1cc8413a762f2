/*
 * Checks the world-to-screen mapping of the axes and how PanelDraw.ResizeWorld fits a world
 * rectangle to the panel's aspect. Also checks the union of RectangleD values and the bounding
 * rectangle MainCtrl computes from the visible layers of a chainage. RectangleD takes its sides in
 * left, right, top, bottom order, as the union asserts show.
 */
using System.Drawing;
using Editor;
using Xunit;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;

namespace ConnectionEditor.Tests
{
	public class GeometryTests
	{
		[Fact]
		public void AxesMapWorldToScreenAndBackWithYInverted()
		{
			// X maps -10..10 onto 0..200, so 5 lands at (5 + 10) / 20 * 200 = 150. Y maps 100..110
			// onto 50..0, putting the top of the world at screen 0.
			AxisX x = new AxisX(-10, 10, 0, 200);
			AxisY y = new AxisY(100, 110, 0, 50);

			Assert.Equal(150f, x.World2Screen(5));
			Assert.Equal(5, x.Screen2World(x.World2Screen(5)), 6);
			Assert.Equal(50f, y.World2Screen(100));
			Assert.Equal(0f, y.World2Screen(110));
			Assert.Equal(104, y.Screen2World(y.World2Screen(104)), 6);
		}

		[Fact]
		public void ResizeWorldKeepsOneWorldUnitTheSameSizeOnBothAxes()
		{
			PanelDraw panel = new PanelDraw(new Rectangle(0, 0, 200, 100));
			// The world is 100 wide by 10 high in a 200 by 100 panel; equal units keep X whole at
			// 2 pixels each and widen Y to 50 units about its centre 5.
			panel.ResizeWorld(new RectangleD(0, 100, 10, 0));

			float unitX = panel.AxisX.World2Screen(1) - panel.AxisX.World2Screen(0);
			float unitY = panel.AxisY.World2Screen(0) - panel.AxisY.World2Screen(1);
			Assert.Equal(unitX, unitY, 3);
			Assert.Equal(5, (panel.AxisY.Min + panel.AxisY.Max) / 2, 6);

			// With Y fixed, the fit leaves Y at 0..10.
			panel.IsAxisYFixed = true;
			panel.ResizeWorld(new RectangleD(0, 100, 10, 0));
			Assert.Equal(0, panel.AxisY.Min);
			Assert.Equal(10, panel.AxisY.Max);

			// Wider than tall, but less so than the panel: X is widened and Y kept whole.
			panel = new PanelDraw(new Rectangle(0, 0, 400, 100));
			panel.ResizeWorld(new RectangleD(0, 300, 100, 0));
			Assert.Equal(new[] { -50.0, 350.0, 0.0, 100.0 }, new[] { panel.AxisX.Min, panel.AxisX.Max, panel.AxisY.Min, panel.AxisY.Max });
		}

		[Fact]
		public void UnionWithEmptyIsTheOtherRectangle()
		{
			RectangleD point = new RectangleD(2, 2, 5, 5);
			// A zero-size rectangle is not empty, so it passes through the union unchanged.
			Assert.False(point.IsEmpty);

			RectangleD union = RectangleD.Empty + point;
			Assert.Equal(new[] { 2.0, 2.0, 5.0, 5.0 }, new[] { union.Left, union.Right, union.Top, union.Bottom });

			// The union takes left -1, right max(2, 1) = 2, top max(5, 7) = 7 and bottom min(5, 6)
			// = 5.
			union += new RectangleD(-1, 1, 7, 6);
			Assert.Equal(new[] { -1.0, 2.0, 7.0, 5.0 }, new[] { union.Left, union.Right, union.Top, union.Bottom });
		}

		[Fact]
		public void BoundRectCoversTheVisibleLayersOfAChainage()
		{
			string xml = LandXml.File(LandXml.Alignment(
				LandXml.Section(0, LandXml.Layer("P", "-3 10", "4 11"), LandXml.Layer("S", "-8 2", "9 3")),
				LandXml.Section(10, LandXml.Layer("P", "-3 10", "4 11"))));
			using (new OpenEditor(LandXml.Write(xml)))
			{
				CrChainage chainage = Model.Instance.XmlAlignment.CrossSects.ChainageCollection[0];
				// Station 0 spans offsets -8..9 and heights 2..11 over both layers; hiding S
				// narrows it to P's -3..4 and 10..11.
				RectangleD all = MainCtrl.ComputeBoundRect(chainage);
				Assert.Equal(new[] { -8.0, 9.0, 11.0, 2.0 }, new[] { all.Left, all.Right, all.Top, all.Bottom });

				((Layer)Model.Instance.LayersCtrl.Items[1]).IsVisible = false;
				RectangleD visible = MainCtrl.ComputeBoundRect(chainage);
				Assert.Equal(new[] { -3.0, 4.0, 11.0, 10.0 }, new[] { visible.Left, visible.Right, visible.Top, visible.Bottom });
			}
		}
	}
}
