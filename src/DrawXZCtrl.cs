/*
 * Draws a cross-section for one CrChainage: for each checked layer in Model.Instance.LayersCtrl,
 * it joins the layer's vertices by offset and height, marks each with a cross and optional name,
 * and marks the selected vertex with an icon. The selection lives in one shared args object. It is
 * updated by a click on a vertex here or through ChangeSelectedVertex, and passed on through
 * SelectedVertexChanged. Clicks are handled after the base class's mouse-up handler, so releases
 * it flagged as drags are ignored.
 */
namespace Editor
{ 
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows;
    using System.Windows.Forms;

    using ZENLARIX.Geometry; 
    using ZENLARIX.LandXml;

	public class DrawXZCtrl : DrawCtrl
	{
		private CrChainage m_CrChainage;
		private ArrayList m_VisibleLayerCollection;
		/// <summary>
		/// One instance is reused for every notification, so subscribers all receive the same
		/// object and later selections change what they hold.
		/// </summary>
		private ChangeSelectedVertexEventArgs m_VertexSelected;
		private bool m_ShowVertexName;

		public event ChangeSelectedVertexHandler SelectedVertexChanged;

		public void ChangeSelectedVertex(object sender, ChangeSelectedVertexEventArgs e)
		{
			// A null argument clears the selection. Otherwise the vertex is always replaced, but
			// chainage and layer only when supplied.
			if (e != null)
			{
				m_VertexSelected.CrVertex = e.CrVertex;
				if (e.CrChainage != null)
				{
					m_VertexSelected.CrChainage = e.CrChainage;
				}

				if (e.CrLayer != null)
				{
					m_VertexSelected.CrLayer = e.CrLayer;
				}
			}
			else
			{
				m_VertexSelected.CrChainage = null;
				m_VertexSelected.CrLayer = null;
				m_VertexSelected.CrVertex = null;
			}

			// Changes sent by a MainCtrl are not raised again; changes from any other sender are
			// forwarded to subscribers.
			if (!(sender is MainCtrl) && SelectedVertexChanged != null)
			{
				SelectedVertexChanged(this, m_VertexSelected);
			}

			Invalidate();
		}

		public CrChainage CrChainage
		{
			get { return m_CrChainage; }
			set{m_CrChainage = value;}
		}

		public ArrayList VisibleLayerCollection
		{
			set{m_VisibleLayerCollection = value;}
		}

		public ChangeSelectedVertexEventArgs VertexSelected
		{
            get { return m_VertexSelected; }
			set{m_VertexSelected = value;}
		}

		public bool ShowVertexName
		{
			get { return m_ShowVertexName; }
			set { m_ShowVertexName = value; }
		}

		public DrawXZCtrl()
		{
			// Registers this OnMouseUp after the base constructor registered its own, so the base
			// handler runs first and sets m_MouseProcesed.
			InitializeComponent();

			m_VertexSelected = new ChangeSelectedVertexEventArgs();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DrawXZCtrl
			// 
			this.Name = "DrawXZCtrl";
			this.Size = new System.Drawing.Size(296, 328);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.ResumeLayout(false);
		}

		public void UpdateControls()
		{
			if (CrChainage == null)
			{
				Invalidate(); return;
			}

			// Pads the bound rectangle by 15% a side horizontally and 25% vertically, then takes a
			// quarter of the larger side as a margin around the current axis range. Example: 40 x
			// 10 pads to 52 x 15, giving a margin of 13.
			RectangleD rt = MainCtrl.ComputeBoundRect(CrChainage);
			double offset = rt.Width;
			rt.Left -= offset * 0.15;
			rt.Right += offset * 0.15;
			offset = rt.Height;
			rt.Bottom -= offset * 0.25;
			rt.Top += offset * 0.25;
			offset = Math.Max(Math.Abs(rt.Width), Math.Abs(rt.Height)) * 0.25;

			ScrollMinX = m_Panel.AxisX.Min - offset;
			ScrollMaxX = m_Panel.AxisX.Max + offset;
			ScrollMinY = m_Panel.AxisY.Min - offset;
			ScrollMaxY = m_Panel.AxisY.Max + offset;

			Invalidate();
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
			UpdateControls();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.DesignMode)
				return;

			// Without a chainage, base.OnPaint is skipped too, so there is no background clear,
			// axis line or scroll-bar sync.
			if (CrChainage == null)
			{
				return;
			}
			base.OnPaint (e);
			Graphics g = e.Graphics;

			foreach (int index in Model.Instance.LayersCtrl.CheckedIndices)
			{
				Layer layer = (Layer)Model.Instance.LayersCtrl.Items[index];
				CrLayer crLayer = CrChainage.GetLayer(layer.Name);
				if (crLayer != null)
				{
					// NaN means there is no previous vertex yet, so the first vertex only starts
					// the line.
					float u = float.NaN, v = float.NaN;
					double lastOffset = double.NaN;
					//draw lines
					foreach (CrVertex vertex in crLayer.CrVertexCollection)
					{
						float x = m_Panel.AxisX.World2Screen(vertex.Offset);
						float y = m_Panel.AxisY.World2Screen(vertex.Height);
						if (!float.IsNaN(u) && !float.IsNaN(v))
						{
							// A segment whose ends have different offset signs, including an end
							// at offset 0, is drawn only when the layer joins sides.
							if (layer.JoinSides || Math.Sign(vertex.Offset) == Math.Sign(lastOffset))
								g.DrawLine(layer.Pen, u, v, x, y);
						}
						u = x; v = y; 
						lastOffset = vertex.Offset;
					}

					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Near;
					Font drawFont = new Font("Arial", 8);

					//draw crosses
					foreach (CrVertex vertex in crLayer.CrVertexCollection) 
					{
						float x = m_Panel.AxisX.World2Screen(vertex.Offset);
						float y = m_Panel.AxisY.World2Screen(vertex.Height);
						// Crosses come after all lines so they are drawn on top.
						MakeIcons.DrawCross(g, (int)x, (int)y, Pens.Black);
						if (m_ShowVertexName)
						{
							g.DrawString(vertex.Name, drawFont, Brushes.Black, x + 5, y + 5, format);
						}
					}
					drawFont.Dispose();
					format.Dispose();

					if (m_VertexSelected.CrVertex != null)
					{
						// The icon is drawn 8 pixels up and left of the selected vertex's
						// position.
						float x = m_Panel.AxisX.World2Screen(m_VertexSelected.CrVertex.Offset);
						float y = m_Panel.AxisY.World2Screen(m_VertexSelected.CrVertex.Height);

						//select current vertex and draw explicit
						g.DrawIcon(Resource.Selected, (int)x - 8, (int)y - 8);
					}
				}
			}
		}

		private void OnMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			//such mouse up is belong to update drag rectangle
			if (m_MouseProcesed)
				return;

			if (m_CrChainage == null)
				return;

			foreach (int index in Model.Instance.LayersCtrl.CheckedIndices)
			{
				//find layer in current chainage
				string layerName = Model.Instance.LayersCtrl.Items[index].ToString();
				CrLayer cLayer = m_CrChainage.GetLayer(layerName);
				//find vertex in current layer
				if (cLayer != null)
				{
					// A hit is any vertex within 5 pixels of the click on both axes. Each hit in
					// every checked layer raises the event, and the selection is stored only when
					// there are subscribers.
					foreach (CrVertex cVertex in cLayer.CrVertexCollection)
					{
						float x = m_Panel.AxisX.World2Screen(cVertex.Offset);
						float y = m_Panel.AxisY.World2Screen(cVertex.Height);
						//if hit
						if (x + 5 >= e.X && x - 5 <= e.X &&
							y + 5 >= e.Y && y - 5 <= e.Y)
						{
							//compete layer and point and notify update
							if (SelectedVertexChanged != null)
							{
								m_VertexSelected.CrChainage = m_CrChainage;
								m_VertexSelected.CrLayer = cLayer;
								m_VertexSelected.CrVertex = cVertex;
								SelectedVertexChanged(this, m_VertexSelected);
							}
						}
					}
				}
			}
		}
	}
}
