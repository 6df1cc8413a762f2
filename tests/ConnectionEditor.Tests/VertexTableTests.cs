/*
 * Drives the vertex table controls of an opened editor through reflection. It types a chainage and
 * presses Go, picks a name in the combo box, enters a new name, and clicks the plan view before
 * any layers exist. Station 0 has X, Y, Z; station 10 has X, Y; stations 20 and 30 have only X.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Editor;
using Xunit;
using ZENLARIX.LandXml;

namespace ConnectionEditor.Tests
{
	public class VertexTableTests
	{
		private static readonly string Sections = LandXml.File(LandXml.Alignment(
			LandXml.Section(0, LandXml.Layer("P", "X -1 1", "Y 1 1", "Z 2 1")),
			LandXml.Section(10, LandXml.Layer("P", "X -1 2", "Y 1 2")),
			LandXml.Section(20, LandXml.Layer("P", "X -1 3")),
			LandXml.Section(30, LandXml.Layer("P", "X -1 4"))));

		private static T Part<T>(SelectVertexCtrl table, string name)
		{
			// The fields are private, so they are read by name.
			return (T)typeof(SelectVertexCtrl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table);
		}

		/// <summary>
		/// Raises a protected event method of a control, as the user's action does.
		/// </summary>
		private static void Raise(Control control, string method, EventArgs e)
		{
			// Matching on the exact type of e picks, for example, OnMouseUp(MouseEventArgs) over
			// overloads taking other argument types.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		private static void Go(SelectVertexCtrl table, string entry)
		{
			table.Chainage = entry;
			Part<Button>(table, "btnGo").PerformClick();
		}

		[Fact]
		public void GoMovesTheViewsToTheTypedChainage()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Sections)))
			{
				// Text that is not a number moves nothing, so the views stay on 0, 10, 20.
				Go(editor.Table(2), "not a number");
				Assert.Equal(new[] { 0.0, 10.0, 20.0 }, editor.ShownChainages());

				// A valid chainage in table 2 puts that station in the middle view, so 20 gives
				// 10, 20, 30.
				Go(editor.Table(2), 20.ToString("0.000"));
				Assert.Equal(new[] { 10.0, 20.0, 30.0 }, editor.ShownChainages());
			}
		}

		[Fact]
		public void PickingInTheTableMovesTheSelectionInTheViews()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Sections)))
			{
				editor.Select(1, 0);
				ComboBox names = Part<ComboBox>(editor.Table(1), "cmbVertexName");
				Assert.Equal(new[] { "X", "Y", "Z" }, names.Items.Cast<string>());

				// Setting SelectedIndex does not raise the commit event, so it is raised by hand.
				// The view, the plan view and the offset text "2.000" then follow vertex Z.
				names.SelectedIndex = 2;
				Raise(names, "OnSelectionChangeCommitted", EventArgs.Empty);

				CrVertex picked = editor.View(1).CrChainage.GetLayer("P").CrVertexCollection[2];
				Assert.Same(picked, editor.View(1).VertexSelected.CrVertex);
				Assert.Same(picked, editor.Find<DrawXYCtrl>("drawXYCtrl").VertexSelected1);
				Assert.Equal(2.ToString("0.000"), editor.Table(1).VertexOffSet);
			}
		}

		[Fact]
		public void AClickOnThePlanViewBeforeTheLayersExistPicksNothing()
		{
			// With the model cleared, the plan view has no layers, and the click must pick
			// nothing.
			Model.Instance.Clear();
			using (DrawXYCtrl plan = new DrawXYCtrl())
			{
				Raise(plan, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
				Assert.Null(plan.VertexSelected1);
			}
		}

		[Fact]
		public void ANewNameRenamesTheVertexOverTheChosenRange()
		{
			using (OpenEditor editor = new OpenEditor(LandXml.Write(Sections)))
			using (Timer answer = new Timer())
			{
				// The range dialog is modal, so Raise blocks in its message loop. The Windows
				// Forms timer ticks there, answers every modal form with OK and counts the range
				// dialogs.
				int rangeDialogs = 0;
				answer.Interval = 50;
				answer.Tick += delegate
				{
					foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					{
						if (dialog is RangeChainages)
							rangeDialogs++;
						dialog.DialogResult = DialogResult.OK;
					}
				};
				answer.Start();
				editor.Select(1, 0);
				ComboBox names = Part<ComboBox>(editor.Table(1), "cmbVertexName");

				// Enter with the name unchanged opens no range dialog.
				Raise(names, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				Assert.Equal(0, rangeDialogs);

				names.Text = "W";
				// Renaming X to W over the accepted range renames X at every station, giving W, Y,
				// Z, W, Y, W, W.
				Raise(names, "OnKeyDown", new KeyEventArgs(Keys.Enter));

				Assert.Equal(1, rangeDialogs);
				Assert.Equal(new[] { "W", "Y", "Z", "W", "Y", "W", "W" }, editor.Alignment.CrossSects.ChainageCollection
					.SelectMany(c => c.GetLayer("P").CrVertexCollection).Select(v => v.Name));
			}
		}

		[Fact]
		public void ResetStartsTheLayerColoursAgain()
		{
			// Reset restarts the colour sequence, so after it two new layers get the same colours
			// the first two did.
			Layer.Reset();
			Layer first = new Layer("A");
			Layer second = new Layer("B");
			Assert.NotEqual(first.Color, second.Color);

			Layer.Reset();
			Assert.Equal(new[] { first.Color, second.Color }, new[] { new Layer("A").Color, new Layer("B").Color });
		}
	}
}
