/*
 * A scrollable, zoomable plotting control: a PanelDraw created in OnLoad maps world coordinates to
 * pixels through its X and Y axes, and mouse drags, clicks, the wheel and the scroll bars all
 * change the visible world rectangle and then repaint. A press records the screen-space start of a
 * drag in m_DragRect. A move stretches it, drawing a dashed reversible frame in zoom-in mode, and
 * shows the cursor's world coordinates. A release zooms or pans according to the toolbar button in
 * Model.Instance, then clears the drag. Each paint re-syncs the scroll bars from the current axis
 * range and the ScrollMin/Max limits, and m_Panel stays null until OnLoad has run.
 */
namespace Editor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows;
    using System.Windows.Forms;

    using ZENLARIX.Geometry; 
    using ZENLARIX.LandXml;

    public partial class DrawCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Click zoom factor: a click in zoom-in mode shows a third of the current width and
        /// height, and a click in zoom-out mode shows three times as much.
        /// </summary>
        private const int m_ZoomClickParam = 3;
        /// <summary>
        /// Pixel distance a release must move from the press point to count as a drag rather than a
        /// click.
        /// </summary>
        private const int m_DragThreshold = 4;
        protected PanelDraw m_Panel;
        /// <summary>
        /// Client area left for drawing once visible scroll bars are subtracted; recomputed by
        /// UpdatePanelRect.
        /// </summary>
        protected Rectangle m_PanelRect;
        /// <summary>
        /// Drag state in screen coordinates: Location is the press point, and Width/Height are the
        /// signed extent to the cursor. The all-zero rectangle set after each release means no drag
        /// is in progress.
        /// </summary>
        protected Rectangle m_DragRect;
        /// <summary>
        /// Scroll-bar ranges in ticks; SetScroll overwrites them on every paint so HandleScroll
        /// maps bar values back with the same scale.
        /// </summary>
        protected int m_ScrollRangeX = 1000;
        protected int m_ScrollRangeY = 1000;
        /// <summary>
        /// Set by OnMouseUp when the release counted as a drag, so that mouse-up handlers
        /// registered later, in derived controls, can skip click handling.
        /// </summary>
        protected bool m_MouseProcesed;
        /// <summary>
        /// Smallest world width and height a zoom-in or wheel zoom may produce; smaller results are
        /// dropped.
        /// </summary>
        private float m_MinSize = 0.01f;

		/// <summary>
		/// True only in zoom-in mode. DrawReversibleFrame inverts pixels, so every frame drawn must
		/// later be drawn again with the same rectangle to erase it.
		/// </summary>
		private bool m_IsDragRectVisible;
		/// <summary>
		/// World limits the scroll bars can reach; SetScroll hides a bar once the visible range
		/// already spans them.
		/// </summary>
		private double m_ScrollMinX;
		private double m_ScrollMaxX;
		private double m_ScrollMinY;
		private double m_ScrollMaxY;
		private ToolStripStatusLabel m_StatusLabel;
		/// <summary>
		/// When true, the vertical scroll bar is hidden on load, and zooms and pans here keep the
		/// world rectangle's top and bottom.
		/// </summary>
		private bool m_AxisYFixed;

		public double ScrollMinX
		{
			get { return m_ScrollMinX; }
			set { m_ScrollMinX = value;}
		}
    
		public double ScrollMaxX
		{
			get { return m_ScrollMaxX; }
			set { m_ScrollMaxX = value; }
		}

		public double ScrollMinY
		{
			get { return m_ScrollMinY; }
			set { m_ScrollMinY = value; }
		}
	
		public double ScrollMaxY
		{
			get { return m_ScrollMaxY; }
			set { m_ScrollMaxY = value; }
		}

		public ToolStripStatusLabel StatusLabel
		{
			get { return m_StatusLabel; }
			set { m_StatusLabel = value; }
		}

		public float MinSize
		{
			get { return m_MinSize; }
			set { m_MinSize = value; }
		}
	
		public bool AxisYFixed
		{
			get { return m_AxisYFixed; }
			set { m_AxisYFixed = value; }
		}

        public DrawCtrl()
        {

			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			//double buffer set
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			UpdateStyles();
        }

		#region Events

		protected void OnMouseDown(Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// Only a single click starts a drag; the second press of a double-click leaves the
			// drag state as it was.
			if (1 == e.Clicks)
			{
				// Kept in screen coordinates because ControlPaint.DrawReversibleFrame draws in
				// screen coordinates.
				m_DragRect = new Rectangle(((Control)sender).PointToScreen(new Point(e.X, e.Y)), new Size(0, 0));

				if (Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomIn)
				{
					m_IsDragRectVisible = true;
				}
				else
				{
					m_IsDragRectVisible = false;
				}
			}	
		}

		protected void OnMouseMove(Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// Walks up the parents; if none contains the focus, the window is inactive and the
			// move is ignored entirely.
			Control pMain = this.Parent;
			// 仅当主窗口激活时才响应
			while (pMain != null)
			{
				if (pMain.ContainsFocus)
				{
					break;
				}
				pMain = pMain.Parent;
			}
			if (pMain == null)
				return;

			// 激活窗口
			if (!this.Focused)
			{
				// Wheel messages go to the focused control, so focusing here lets OnMouseWheel
				// respond while the cursor hovers.
				this.Focus();
			}

			//update drag rectangle when mouse moving
			Point dragpt = new Point(e.X, e.Y);
			// Inside the drawing area, the first draw erases the old frame, the size is updated,
			// and the second draw shows the new one.
			if (!m_DragRect.IsEmpty && m_PanelRect.Contains(dragpt))
			{
				if (m_IsDragRectVisible)
					ControlPaint.DrawReversibleFrame(m_DragRect, BackColor, FrameStyle.Dashed);
				Point tmppt = ((Control)sender).PointToScreen(dragpt);
				// Width and Height go negative when dragging up or left; OnMouseUp normalises them
				// with Math.Min and Math.Abs.
				m_DragRect.Width = tmppt.X - m_DragRect.X;
				m_DragRect.Height = tmppt.Y - m_DragRect.Y;
				if (m_IsDragRectVisible)
					ControlPaint.DrawReversibleFrame(m_DragRect, BackColor, FrameStyle.Dashed);
			}

			if (StatusLabel != null)
			{
				// The plan view shows only the X value.
				if (this is DrawXYCtrl)
				{
					StatusLabel.Text = "( "
						+ m_Panel.AxisX.Screen2World(e.X).ToString("0.000") + " )";
				}
				else
				{
					// Gives text like "( 12.500 ; -3.250 )".
					StatusLabel.Text = "( "
						+ m_Panel.AxisX.Screen2World(e.X).ToString("0.000") + " ; "
						+ m_Panel.AxisY.Screen2World(e.Y).ToString("0.000") + " )";
				}
			}
		}

		protected void OnMouseUp(Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// Cleared on every release and set below only when the pointer moved past the
			// threshold.
			m_MouseProcesed = false;

			//process mouse up when user drag rectangle
			if (!m_DragRect.IsEmpty)
			{
				// Erases the last frame OnMouseMove left on screen.
				if (m_IsDragRectVisible)
					ControlPaint.DrawReversibleFrame(m_DragRect, BackColor, FrameStyle.Dashed);

				Control ctrl = sender as Control;

				if (ctrl == null)
					return;

				// calculate dragrect end point on screen
				Point endpt = ctrl.PointToScreen(new Point(e.X, e.Y));
				//check is really drag
				if (Math.Abs(endpt.X - m_DragRect.X) > m_DragThreshold || 
					Math.Abs(endpt.Y - m_DragRect.Y) > m_DragThreshold)
					m_MouseProcesed = true;

				// World position of the release point, used as the centre of click zooms.
				double offset = m_Panel.AxisX.Screen2World(e.X);
				double height = m_Panel.AxisY.Screen2World(e.Y);
				
				if(Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomIn)
				{
					RectangleD rt = m_Panel.PanelWorld;
					// A rectangle zoom needs movement past the threshold on both axes; a thin drag
					// falls back to a click zoom.
					if (Math.Abs(endpt.X - m_DragRect.X) > m_DragThreshold && 
						Math.Abs(endpt.Y - m_DragRect.Y) > m_DragThreshold)
					{
						// calculate upper left point of dragrect on on world
						PointF UpperLeftPixel = ctrl.PointToClient(m_DragRect.Location);
						// Normalises drags in any direction. Example: press at client (100,80) and
						// release at (40,20) give width -60, so the corners become (40,20) and
						// (100,80).
						UpperLeftPixel.X = Math.Min(UpperLeftPixel.X, e.X);
						UpperLeftPixel.Y = Math.Min(UpperLeftPixel.Y, e.Y);
						// calculate lower right point on screen
						PointF LowerRightPixel = new PointF(
							UpperLeftPixel.X + Math.Abs(m_DragRect.Width),
							UpperLeftPixel.Y + Math.Abs(m_DragRect.Height));
						rt.Left = m_Panel.AxisX.Screen2World(UpperLeftPixel.X);
						rt.Right = m_Panel.AxisX.Screen2World(LowerRightPixel.X);
						if (!AxisYFixed)
						{
							rt.Top = m_Panel.AxisY.Screen2World(UpperLeftPixel.Y);
							rt.Bottom = m_Panel.AxisY.Screen2World(LowerRightPixel.Y);
						}
					}
					else
					{
						//zoom in one side
						double dist;
						if (!AxisYFixed)
						{
							// Shows a third of the height centred on the click. Example: height 30
							// gives dist 5, so top is the clicked height + 5 and bottom is the
							// clicked height - 5.
							dist = m_Panel.PanelWorld.Height / m_ZoomClickParam * 0.5;
							rt.Top = height + dist;
							rt.Bottom = height - dist;
						}
						dist = m_Panel.PanelWorld.Width / m_ZoomClickParam * 0.5;
						// calculate rectangle after zoom in as vertex of user click
						rt.Left = offset - dist;
						rt.Right = offset + dist;
					}

					// Height is taken as absolute because top and bottom come from screen rows,
					// whose world order depends on the Y axis.
					if (rt.Width >= MinSize && Math.Abs(rt.Height) >= MinSize)
					{
						m_Panel.ResizeWorld(rt);
						Invalidate();
					}
				}
				else if(Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomOut)
				{
					RectangleD rt = m_Panel.PanelWorld;
					double dist;
					//Zoom out
					if (!AxisYFixed)
					{
						// Triples the extent around the click with no size limit. Example: width
						// 20 clicked at x = 50 gives dist 30, so the view runs from 20 to 80.
						dist = m_Panel.PanelWorld.Height * m_ZoomClickParam * 0.5;
						rt.Top = height + dist;
						rt.Bottom = height - dist;
					}
					dist = m_Panel.PanelWorld.Width * m_ZoomClickParam * 0.5;
					// calculate rectangle after zoom out as vertex of user click
					rt.Left = offset - dist;
					rt.Right = offset + dist;
					m_Panel.ResizeWorld(rt);
				}
					// Fixed-Point Magnify
				else
				{
					// With other tools, a drag past the threshold on either axis pans the view and
					// keeps its size.
					if (Math.Abs(endpt.X - m_DragRect.X) > m_DragThreshold || 
						Math.Abs(endpt.Y - m_DragRect.Y) > m_DragThreshold)
					{
						double x = (m_Panel.AxisX.Max + m_Panel.AxisX.Min) / 2.0;
						double y = (m_Panel.AxisY.Max + m_Panel.AxisY.Min) / 2.0;

						// Pixel drag extents times each axis's Scale shift the centre, with X
						// subtracted and Y added.
						x -= m_DragRect.Width * m_Panel.AxisX.Scale;
						y += m_DragRect.Height * m_Panel.AxisY.Scale;

						RectangleD rt = m_Panel.PanelWorld;
						double dist = m_Panel.PanelWorld.Height;
						if (!AxisYFixed)
						{
							rt.Top = y + dist / 2; rt.Bottom = y - dist / 2;
						}
						dist = m_Panel.PanelWorld.Width;
						rt.Left = x - dist / 2; rt.Right = x + dist / 2;
						m_Panel.ResizeWorld(rt);
					}
				}

				// Repaints after every drag or click, even when no zoom was applied.
				Invalidate();
			}

			//switch to idle
			m_DragRect = new Rectangle(0, 0, 0, 0);
		}

		private void OnMouseWheel(Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			// Wheel zoom keeps the world point under the cursor at the same place: its distance
			// from the centre scales with the extent. A negative Delta enlarges the view by 1.5,
			// and a positive one shrinks it to 2/3.
			double offset = m_Panel.AxisX.Screen2World(e.X);
			double height = m_Panel.AxisY.Screen2World(e.Y);

			//calculate osition of mouse
			double centeroffset = (m_Panel.AxisX.Max + m_Panel.AxisX.Min) / 2.0;
			double centerheight = (m_Panel.AxisY.Max + m_Panel.AxisY.Min) / 2.0;

			double deltaoffset = offset - centeroffset;
			double deltaheight = height - centerheight;

			//calculate zoom in/out speed
			double speed = e.Delta < 0 ? 1.5 : (2.0 / 3.0);

			//zoom in/out abount cursor
			RectangleD rt = new RectangleD(m_Panel.PanelWorld);
			double nHeight = rt.Height * speed;
			double nOffsetW = rt.Width * speed;
			// Example: width 100 over -50..50, cursor at 20, speed 2/3: new width 66.67 and
			// newoffset 6.67, so the view becomes -26.67..40 and 20 stays at 70% of the width.
			double newoffset = offset - nOffsetW * deltaoffset / rt.Width;
			double newheight = height - nHeight * deltaheight / rt.Height;

			nHeight *= 0.5; nOffsetW *= 0.5;
			//set new rectangle in world
			if (!this.m_AxisYFixed)
			{
				rt.Top = newheight + nHeight; rt.Bottom = newheight - nHeight;
			}
			rt.Left = newoffset - nOffsetW; rt.Right = newoffset + nOffsetW;

			// Only a lower bound; wheel zoom-out is unlimited.
			if (rt.Width >= m_MinSize && Math.Abs(rt.Height) >= m_MinSize)
			{
				m_Panel.ResizeWorld(rt);
				Invalidate();
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad( e );
			// In the designer no panel is created; OnPaint returns early there too.
			if (this.DesignMode)
				return;
			
			// Set before UpdatePanelRect so a hidden vertical bar gives its width to the drawing
			// area.
			this.vScrollBar.Visible = !m_AxisYFixed;

			UpdatePanelRect();
			m_Panel = new PanelDraw(m_PanelRect);

			m_Panel.IsAxisYFixed = m_AxisYFixed;

			// Lays out the scroll bars and hands the pixel rectangle to the new panel.
			OnResize(e);
		}

		protected override void OnResize(EventArgs e) 
		{
			base.OnResize (e);

			UpdatePanelRect();
			// The bars sit along the bottom and right edges of the drawing area.
			hScrollBar.Location = new Point(m_PanelRect.Left, m_PanelRect.Top + m_PanelRect.Height);
			hScrollBar.Size = new Size(m_PanelRect.Width, hScrollBar.Height);
			vScrollBar.Location = new Point(m_PanelRect.Left + m_PanelRect.Width, m_PanelRect.Top);
			vScrollBar.Size = new Size(vScrollBar.Width, m_PanelRect.Height);

			// Resizes can arrive before OnLoad, for example from the size set in
			// InitializeComponent, while the panel is still null.
			if (m_Panel != null)
			{
				m_Panel.ResizePix(m_PanelRect);
			}

			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (this.DesignMode)
				return;

			// Bars are re-synced on every paint, so zooms and pans are reflected without extra
			// calls.
			SetScroll(hScrollBar, m_Panel.AxisX, m_ScrollMinX, m_ScrollMaxX);
			if (!m_AxisYFixed)
				SetScroll(vScrollBar, m_Panel.AxisY, m_ScrollMinY, m_ScrollMaxY);

			Graphics g = e.Graphics;

			g.Clear(BackColor);

			//caculate coordinate of axis
			m_Panel.AxisX.ComputeScale();
			m_Panel.AxisY.ComputeScale();
			// Draws a dash-dot vertical line at world X = 0 over the full panel height.
			int offset = (int)m_Panel.AxisX.World2Screen(0);
            Pen pen = new Pen(Brushes.BurlyWood);
            pen.DashStyle = DashStyle.DashDot;
			//draw cross line
			try
			{
				g.DrawLine(pen, offset, 0, offset, m_Panel.AxisY.MaxPix);
			}
			catch(Exception )
			{
			}
			pen.Dispose();

		}

		#endregion

		#region Private Functions

		private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// The vertical bar gets the inverted flag, matching the condition SetScroll uses to
			// flip values.
			HandleScroll(m_Panel.AxisX, e.NewValue, m_ScrollMinX, m_ScrollMaxX, m_ScrollRangeX, m_Panel.AxisX.IsReverse);		
		}

		private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			HandleScroll(m_Panel.AxisY, e.NewValue, m_ScrollMinY, m_ScrollMaxY, m_ScrollRangeY, !m_Panel.AxisY.IsReverse);		
		}
        
		/// <summary>
		/// Inverse of SetScroll: value 0..scrollRange moves axis Min linearly from scrollMin to
		/// scrollMax minus the visible extent. Example: limits 0..100, extent 20, range 50, value
		/// 25 give Min 40 and Max 60.
		/// </summary>
		private void HandleScroll(Axis axis, int newValue, double scrollMin, double scrollMax, int scrollRange, bool reverse)
		{
			if (reverse)
			{
				newValue = scrollRange - newValue;
			}

			double diff = axis.Max - axis.Min;			// 当前值的幅度
			double high = scrollMax - diff;			// 最大值
			double value = scrollMin + (double)newValue / scrollRange * (high - scrollMin);	// 最小值

			axis.Min = value;
			axis.Max = value + diff;
			Invalidate();
		}

		private void SetScroll(ScrollBar scrollBar, Axis axis, double scrollMin, double scrollMax)
		{
			int newValue = 0;
			double diff = axis.Max - axis.Min;			// 当前值的幅度
			double high = scrollMax - diff;			// 最大值
			int scrollRange = 0;

			if (axis is AxisX)
			{
				// Range is the scrollable span divided by a tenth of the visible extent. Example:
				// span 200 and extent 20 give 100 ticks.
				scrollRange = (int)((scrollMax - scrollMin) / ((axis.Max - axis.Min) * 0.1));
				m_ScrollRangeX = scrollRange;
			}
			else
			{
				scrollRange = (int)((scrollMax - scrollMin) / ((axis.Max - axis.Min) * 0.1));
				m_ScrollRangeY = scrollRange;
			}
	
			// When the visible extent already covers the scroll limits, the bar is hidden and
			// zeroed.
			if (scrollMin >= high)
			{
				scrollBar.Enabled = false;
				scrollBar.Visible = false;
				scrollBar.Value = 0;				
				scrollBar.Minimum = 0;
				scrollBar.Maximum = 0;
			}
			else
			{
				scrollBar.Enabled = true;
				scrollBar.Visible = true;

				scrollBar.Minimum = 0;
				// A WinForms bar's Value can only reach Maximum - LargeChange + 1, so adding
				// LargeChange - 1 lets it reach scrollRange.
				scrollBar.Maximum = scrollRange + scrollBar.LargeChange - 1;

				// Rounded to the nearest tick and clamped, since zooms can move the view beyond
				// the scroll limits.
				newValue = (int)((axis.Min - scrollMin) / (high - scrollMin) * scrollRange + 0.5);

				if (newValue < 0)
				{
					newValue = 0;
				}
				else if (newValue > scrollRange)
				{
					newValue = scrollRange;
				}

				if ((axis is AxisX) == axis.IsReverse)
				{
					newValue = scrollRange - newValue;
				}

				if (MyMath.BetWeen(newValue, scrollBar.Minimum, scrollBar.Maximum) == 0)
				{
					scrollBar.Value = newValue;
				}
			}
		}

		#endregion

		#region Public Functions

		public void ResizeWorld(RectangleD rect) 
		{
			m_Panel.ResizeWorld(rect);
		}

		#endregion

		#region Private Functions

		private void UpdatePanelRect()
		{
			// Hidden bars take no space from the drawing area.
			int nVScrollBarWidth = vScrollBar.Visible ? vScrollBar.Size.Width : 0;
			int nHScrollBarHeight = hScrollBar.Visible ? hScrollBar.Size.Height : 0;
			m_PanelRect = new Rectangle(0, 0, Size.Width - nVScrollBarWidth, 
				Size.Height - nHScrollBarHeight);
		}

		#endregion

    }
}
