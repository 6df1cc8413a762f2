using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using ZENLARIX.Geometry;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// Handle the event on changing the selected vertex
	/// </summary>
	public delegate void ChangeSelectedVertexHandler( object sender, ChangeSelectedVertexEventArgs e );

	/// <summary>
	/// Summary description for DrawXYCtrl.
	/// </summary>
	public class DrawXYCtrl : DrawCtrl
	{
		/// <summary>
		/// Each of the three levels has its own selection event, so a listener can follow one
		/// chainage without filtering the others.
		/// </summary>
		private ChangeSelectedVertexHandler SelectedVertexChanged1Handler = null;
		private ChangeSelectedVertexHandler SelectedVertexChanged2Handler = null;
		private ChangeSelectedVertexHandler SelectedVertexChanged3Handler = null;

		private ArrayList m_VisibleLayerCollection = null;
		private CrChainage m_CrChainage1 = null;
		private CrChainage m_CrChainage2 = null;
		private CrChainage m_CrChainage3 = null;
		private CrVertex m_VertexSelected1;
		private CrVertex m_VertexSelected2;
		private CrVertex m_VertexSelected3;
		private bool m_ShowVertexName = false;



		/// <summary>
		/// A vertex has been selectec in the control 1
		/// </summary>
		public event ChangeSelectedVertexHandler SelectedVertexChanged1
		{
			add { SelectedVertexChanged1Handler += value; }
			remove { SelectedVertexChanged1Handler -= value; }
		}

		/// <summary>
		/// A vertex has been selectec in the control 2
		/// </summary>
		public event ChangeSelectedVertexHandler SelectedVertexChanged2
		{
			add { SelectedVertexChanged2Handler += value; }
			remove { SelectedVertexChanged2Handler -= value; }
		}

		/// <summary>
		/// A vertex has been selectec in the control 3
		/// </summary>
		public event ChangeSelectedVertexHandler SelectedVertexChanged3
		{
			add { SelectedVertexChanged3Handler += value; }
			remove { SelectedVertexChanged3Handler -= value; }
		}



		#region EventHandlers

		/// <summary>
		/// Set the new vertex to be displayed
		/// </summary>
		public void ChangeSelectedVertex1( object sender, ChangeSelectedVertexEventArgs e )
		{
			// Only stores the vertex and repaints; it does not raise SelectedVertexChanged1, so
			// syncing from another view cannot echo back.
			this.m_VertexSelected1 = e.CrVertex;
			this.Invalidate();
		}

		/// <summary>
		/// Set the new vertex to be displayed
		/// </summary>
		public void ChangeSelectedVertex2( object sender, ChangeSelectedVertexEventArgs e )
		{
			this.m_VertexSelected2 = e.CrVertex;
			this.Invalidate();
		}

		/// <summary>
		/// Set the new vertex to be displayed
		/// </summary>
		public void ChangeSelectedVertex3( object sender, ChangeSelectedVertexEventArgs e )
		{
			this.m_VertexSelected3 = e.CrVertex;
			this.Invalidate();
		}

		#endregion


		#region Properties

		/// <summary>
		/// Sets the collection of all the layers that are visible
		/// </summary>
		public ArrayList VisibleLayerCollection
		{
			set { this.m_VisibleLayerCollection = value; }
		}


		/// <summary>
		/// Gets or sets the chainage drawn at height 100
		/// </summary>
		public CrChainage CrChainage1
		{
			get { return this.m_CrChainage1; }
			set { this.m_CrChainage1 = value; }
		}


		/// <summary>
		/// Gets or sets the chainage drawn at height 200
		/// </summary>
		public CrChainage CrChainage2
		{
			get { return this.m_CrChainage2; }
			set { this.m_CrChainage2 = value; }
		}


		/// <summary>
		/// Gets or sets the chainage drawn at height 300
		/// </summary>
		public CrChainage CrChainage3
		{
			get { return this.m_CrChainage3; }
			set { this.m_CrChainage3 = value; }
		}


		/// <summary>
		/// Gets or sets the selected vertex for control 1
		/// </summary>
		public CrVertex VertexSelected1
		{
			get { return this.m_VertexSelected1; }
			set { this.m_VertexSelected1 = value; }
		}


		/// <summary>
		/// Gets or sets the selected vertex for control 2
		/// </summary>
		public CrVertex VertexSelected2
		{
			get { return this.m_VertexSelected2; }
			set { this.m_VertexSelected2 = value; }
		}


		/// <summary>
		/// Gets or sets the selected vertex for control 3
		/// </summary>
		public CrVertex VertexSelected3
		{
			get { return this.m_VertexSelected3; }
			set { this.m_VertexSelected3 = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating id the vertices must be drawn with its labels
		/// </summary>
		public bool ShowVertexName
		{
			get { return this.m_ShowVertexName; }
			set { this.m_ShowVertexName = value; }
		}


		#endregion


		#region Constructors

		public DrawXYCtrl()
		{
			InitializeComponent();
		}


		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "DrawXYCtrl";
			this.Size = new System.Drawing.Size(296, 328);
            this.MouseUp += new MouseEventHandler(this.OnMouseUp);
			this.ResumeLayout(false);

		}

		#endregion


		#region Message handlers

		/// <summary>
		/// Loads the control
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
		}

		/// <summary>
		/// Redimensiones and repaint the panel2d
		/// </summary>
		protected override void OnResize( EventArgs e )
		{
			base.OnResize (e);
			UpdateControls();
		}

		/// <summary>
		/// Draw the connections, the vertices and the selected vertices of the chainages
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Drawing depends on the checked layers in the layers toolbox, so nothing is painted
			// until that toolbox has been assigned to the model.
			if ( Model.Instance.LayersCtrl == null )
				return;

			Graphics g = e.Graphics;

			XmlGeometryCollection geomCol = new XmlGeometryCollection();

			//
			// Draw each connection as a line between the vertices at different heights
			//
			for( int height = 100; height <= 300; height += 100 )
			{
				// Level 100 maps to CrChainage1, 200 to CrChainage2 and 300 to CrChainage3; the
				// same mapping is used for the crosses, the selection icons and the mouse hit
				// test.
				CrChainage xmlChainage = null;
				switch( height )
				{
					case 100 : xmlChainage = this.CrChainage1; break;
					case 200 : xmlChainage = this.CrChainage2; break;
					case 300 : xmlChainage = this.CrChainage3; break;
				}
				if( xmlChainage == null )
					continue;

				foreach( int indexChecked in Model.Instance.LayersCtrl.CheckedIndices )
				{
					Layer layer = (Layer) Model.Instance.LayersCtrl.Items[indexChecked];
					CrLayer xmlLayer = xmlChainage.GetLayer( layer.Name );
					if( xmlLayer == null || null == xmlLayer.CrConnections )
						continue;

					// interpolates connections
					if( null != xmlLayer.CrConnections.InterpolateCollection )
					{
						foreach( CrVertexConnection xmlConnection in xmlLayer.CrConnections.InterpolateCollection )
						{
							if( null == xmlConnection.CrVertexBack || null == xmlConnection.CrVertexFront )
								continue;
							XmlLine line = new XmlLine();
							// A connection runs from the back vertex one level down (height - 100)
							// to the front vertex on this level, so for level 100 the start sits
							// at height 0.
							line.Geometry.PointStart = new Point3D( xmlConnection.CrVertexBack.Offset, height - 100 );
							line.Geometry.PointEnd = new Point3D( xmlConnection.CrVertexFront.Offset, height );
							geomCol.Add( line );
						}
					}

					// links connections
					if( null != xmlLayer.CrConnections.LinkCollection )
					{
						foreach( CrVertexConnection xmlConnection in xmlLayer.CrConnections.LinkCollection )
						{
							if( null == xmlConnection.CrVertexBack || null == xmlConnection.CrVertexFront )
								continue;
							XmlLine line = new XmlLine();
							line.Geometry.PointStart = new Point3D( xmlConnection.CrVertexBack.Offset, height - 100 );
							line.Geometry.PointEnd = new Point3D( xmlConnection.CrVertexFront.Offset, height );
							geomCol.Add( line );
						}
					}

					// continue connections
					if( null != xmlLayer.CrConnections.ContinueCollection )
					{
						foreach( CrVertexConnection xmlConnection in xmlLayer.CrConnections.ContinueCollection )
						{
							// A continue connection only needs its back vertex: it is drawn as a
							// vertical line at the same offset between the two levels.
							if( null == xmlConnection.CrVertexBack )
								continue;
							XmlLine line = new XmlLine();
							line.Geometry.PointStart = new Point3D( xmlConnection.CrVertexBack.Offset, height - 100 );
							line.Geometry.PointEnd = new Point3D( xmlConnection.CrVertexBack.Offset, height );
							geomCol.Add( line );
						}
					}


					// Draw lines
					XmlDrawProperties drawProp = new XmlDrawProperties();
					drawProp.TransformX = new TransformCoord( m_Panel.AxisX.World2Screen );
					drawProp.TransformY = new TransformCoord( m_Panel.AxisY.World2Screen );
					drawProp.Pen = layer.Pen;
					foreach( XmlGeometry geom in geomCol )
					{
						geom.Draw( g, drawProp );
					}
					// The collection is cleared after each layer so every layer's lines are drawn
					// only once and only with that layer's pen.
					geomCol.Clear();
					drawProp.Dispose();
				}
			}

			//
			// Draw the vertex as a cross
			//
			for( int height = 100; height <= 300; height += 100 )
			{
				CrChainage xmlChainage = null;
				switch( height )
				{
					case 100 : xmlChainage = this.CrChainage1; break;
					case 200 : xmlChainage = this.CrChainage2; break;
					case 300 : xmlChainage = this.CrChainage3; break;
				}
				if( xmlChainage == null )
					continue;

				foreach( int indexChecked in Model.Instance.LayersCtrl.CheckedIndices )
				{
					Layer layer = (Layer) Model.Instance.LayersCtrl.Items[indexChecked];
					CrLayer xmlLayer = xmlChainage.GetLayer( layer.Name );
					if( xmlLayer == null )
						continue;

					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Near;
					// Creates a font and a string format for each layer on every paint, and frees
					// them after the layer.
					Font font = new Font("Arial", 8);
					foreach( CrVertex xmlVertex in xmlLayer.CrVertexCollection )
					{
						float x = m_Panel.AxisX.World2Screen( xmlVertex.Offset );
						// Vertices are drawn at the level height, not at their own Height, so
						// every vertex of a chainage sits on one horizontal line.
						float y = m_Panel.AxisY.World2Screen( height );
						MakeIcons.DrawCross( g, (int)x, (int)y, Pens.Black );

						if( this.m_ShowVertexName )
							g.DrawString( xmlVertex.Name, font, Brushes.Black, x+5, y+5, stringFormat);
					}
					font.Dispose();
					stringFormat.Dispose();
				}
			}

			//
			// Draw the selected vertex
			//
			if( this.m_VertexSelected1 != null )
			{
				float x = this.m_Panel.AxisX.World2Screen(this.m_VertexSelected1.Offset);
				float y = this.m_Panel.AxisY.World2Screen(100);
			 
				// The selection icon is offset by 8 pixels so a 16x16 icon is centred on the
				// vertex.
				g.DrawIcon(Editor.Resource.Selected, (int)x - 8, (int)y - 8);
			}
			if( this.m_VertexSelected2 != null )
			{
				float x = this.m_Panel.AxisX.World2Screen(this.m_VertexSelected2.Offset);
				float y = this.m_Panel.AxisY.World2Screen(200);
				 
				g.DrawIcon(Editor.Resource.Selected, (int)x - 8, (int)y - 8);
			}
			if( this.m_VertexSelected3 != null )
			{
				float x = this.m_Panel.AxisX.World2Screen(this.m_VertexSelected3.Offset);
				float y = this.m_Panel.AxisY.World2Screen(300);
				 
				g.DrawIcon(Editor.Resource.Selected, (int)x - 8, (int)y - 8);
			}
		}




		/// <summary>
		/// Process the selection of the vertices to be dragged
		/// </summary>
		private void OnMouseUp( object sender, MouseEventArgs e )
		{
			// The flag is set in the base class; when it is true, this mouse-up has already been
			// used there and no selection is made.
			if( m_MouseProcesed )
				return;
			// As in OnPaint, nothing can be picked until the layers toolbox is assigned.
			if ( Model.Instance.LayersCtrl == null )
				return;

			// find the selected vertex
			foreach( int indexChecked in Model.Instance.LayersCtrl.CheckedIndices )
			{
				string layerName = Model.Instance.LayersCtrl.Items[indexChecked].ToString();

				// A click selects a level only when it falls within 10 world units of 100, 200 or
				// 300; for example 195 picks CrChainage2 and 150 picks nothing.
				double hg = this.m_Panel.AxisY.Screen2World(e.Y);
				CrChainage xmlChainage = null;
				if( hg < 110 && hg > 90 )
					xmlChainage = this.CrChainage1;
				else if( hg < 210 && hg > 190 )
					xmlChainage = this.CrChainage2;
				else if( hg < 310 && hg > 290 )
					xmlChainage = this.CrChainage3;

				// The click height is the same for every layer, so a miss on all levels ends the
				// whole search at once.
				if( xmlChainage == null )
					return;

				CrLayer xmlLayer = xmlChainage.GetLayer( layerName );
				if( xmlLayer != null )
				{
					IEnumerator enumerator = xmlLayer.CrVertexCollection.GetEnumerator();
					while( enumerator.MoveNext() )
					{
						CrVertex xmlVertex = (CrVertex) enumerator.Current;
						float xx = this.m_Panel.AxisX.World2Screen(xmlVertex.Offset);
						float yy = this.m_Panel.AxisY.World2Screen(xmlVertex.Height);
						// The hit test uses only the horizontal distance, 5 pixels either side;
						// every vertex within reach is selected in turn, and the event fires for
						// each of them, so the last one in the collection is kept.
						if( xx + 5 >= e.X && xx - 5 <= e.X )
						{
							ChangeSelectedVertexEventArgs args = new ChangeSelectedVertexEventArgs();

							args.CrChainage = xmlChainage;
							args.CrLayer = xmlLayer;
							args.CrVertex = xmlVertex;

							// Compared by reference; if two levels hold the same chainage object,
							// the lower level always wins.
							if( xmlChainage == this.CrChainage1 )
							{
								this.m_VertexSelected1 = xmlVertex;
								if( SelectedVertexChanged1Handler != null )
									SelectedVertexChanged1Handler( this, args );
							}
							else if( xmlChainage == this.CrChainage2 )
							{
								this.m_VertexSelected2 = xmlVertex;
								if( SelectedVertexChanged2Handler != null )
									SelectedVertexChanged2Handler( this, args );
							}
							else if( xmlChainage == this.CrChainage3 )
							{
								this.m_VertexSelected3 = xmlVertex;
								if( SelectedVertexChanged3Handler != null )
									SelectedVertexChanged3Handler( this, args );
							}
						}
					}
				}

			}
		}

		#endregion


		private RectangleD ComputeBoundRect()
		{
			RectangleD xmlRect = RectangleD.Empty;

			if( this.m_CrChainage1 != null )
				xmlRect += MainCtrl.ComputeBoundRect( this.m_CrChainage1 );

			if( this.m_CrChainage2 != null )
				xmlRect += MainCtrl.ComputeBoundRect( this.m_CrChainage2 );

			if( this.m_CrChainage3 != null )
				xmlRect += MainCtrl.ComputeBoundRect( this.m_CrChainage3 );

			// The vertical extent is fixed at 50 to 350 so that all three levels, at 100, 200 and
			// 300, fit with a margin whatever the geometry.
			xmlRect.Top = 50;
			xmlRect.Bottom = 350;

			return xmlRect;
		}


		/// <summary>
		/// Update the draw area and the panels
		/// </summary>
		public void UpdateControls()
		{
			// Without the first chainage the view is not rescaled, even when chainage 2 or 3 is
			// set.
			if( this.m_CrChainage1 == null )
				return;

			RectangleD xmlRect = ComputeBoundRect();
			double width = xmlRect.Width;

			// Adds 15% of the width on each side; a width of 100 becomes -15 to 115.
			xmlRect.Left -= width*0.15;
			xmlRect.Right += width*0.15;

			this.m_Panel.ResizeWorld( xmlRect );

			// Lets the view scroll past the world by a quarter of its larger side.
			width = Math.Max( System.Math.Abs(xmlRect.Width), System.Math.Abs(xmlRect.Height) ) * 0.25;
			this.ScrollMinX = this.m_Panel.AxisX.Min - width;
			this.ScrollMaxX = this.m_Panel.AxisX.Max + width;
			this.ScrollMinY = this.m_Panel.AxisY.Min - width;
			this.ScrollMaxY = this.m_Panel.AxisY.Max + width;

			this.Invalidate();
		}

	}
}
