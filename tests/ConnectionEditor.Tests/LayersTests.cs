/*
 * Works the layers toolbox of an opened sample through reflection, pressing its private buttons
 * and reopening it. It checks the layers' visibility, join and solo state.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Editor;
using Xunit;

namespace ConnectionEditor.Tests
{
	public class LayersTests
	{
		/// <summary>
		/// Clicks a button of the layers toolbox: row * 5 + column (show, join, solo, colour).
		/// </summary>
		private static void Press(LayersToolBox box, int control)
		{
			// ClickHandler is the private handler the buttons share; it gets the button as sender,
			// as a real click would.
			Control panel = (Control)typeof(LayersToolBox).GetField("panelList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
			typeof(LayersToolBox).GetMethod("ClickHandler", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(box, new object[] { panel.Controls[control], EventArgs.Empty });
		}

		private static Layer Item(int index)
		{
			return (Layer)Model.Instance.LayersCtrl.Items[index];
		}

		[Fact]
		public void ShowAndJoinReachTheLayersAtOnceAndOutlastSolo()
		{
			using (new OpenEditor(LandXml.Sample))
			{
				LayersToolBox box = Model.Instance.LayersCtrl;
				// Control 5 is row 1, column 0, so the second layer is hidden; control 1 is row 0,
				// column 1, so the first layer is joined.
				Press(box, 5);
				Press(box, 1);
				Assert.False(Item(1).IsVisible);
				Assert.True(Item(0).JoinSides);

				Press(box, 2);
				Assert.True(box.IsSoloOn);
				// Turning solo off restores the visibility from before solo, so layer 1 stays
				// hidden.
				Press(box, 2);
				Assert.False(box.IsSoloOn);
				Assert.Equal(new[] { true, false }, new[] { Item(0).IsVisible, Item(1).IsVisible });
			}
		}

		[Fact]
		public void TheLayersButtonOpensANewToolboxOnTheSameLayersAfterItWasClosed()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Sample))
			{
				ToolStripButton button = editor.Find<ToolStripButton>("tsLayers");
				LayersToolBox closed = Model.Instance.LayersCtrl;
				button.PerformClick();
				closed.Close();
				Assert.True(closed.IsDisposed);

				// Unchecking first lets the next click open the toolbox again; the new box shares
				// the old Items, and the views stay on 0, 20, 40.
				button.Checked = false;
				button.PerformClick();
				Assert.NotSame(closed, Model.Instance.LayersCtrl);
				Assert.Same(closed.Items, Model.Instance.LayersCtrl.Items);
				Assert.Equal(new[] { 0.0, 20.0, 40.0 }, editor.ShownChainages());
			}
		}
	}
}
