using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZENLARIX.Geometry;

namespace Editor
{
	/// <summary>
	/// Summary description for PanelDraw.
	/// </summary>
	public class PanelDraw
	{
		#region Private attributes

		private double m_RatioPix;
		private double m_RatioWorld;
		private bool m_IsAxisYFixed;
		private Rectangle m_PanelPix;
		private RectangleD m_PanelWorld;
		private AxisX m_AxisX;
		private AxisY m_AxisY;

		#endregion



		#region Properties

		/// <summary>
		/// The ratio of the rect area in pixels
		/// </summary>
		public double RatioPix { get { return m_RatioPix; } }


		/// <summary>
		/// The ratio of the rect area in world coordinates
		/// </summary>
		public double RatioWorld { get { return m_RatioWorld; } }


		/// <summary>
		/// Indicates if it is allowed to resize the Y axis (i.e. the width/hight ratio must be maintained)
		/// </summary>
		public bool IsAxisYFixed
		{
			get { return m_IsAxisYFixed; }
			set { m_IsAxisYFixed = value; }
		}


		/// <summary>
		/// The rect area in pixels
		/// </summary>
		public Rectangle PanelPix { get { return m_PanelPix; } }


		/// <summary>
		/// The rect area in world coordinates
		/// </summary>
		public RectangleD PanelWorld { get { return m_PanelWorld; } }


		/// <summary>
		/// The X axis
		/// </summary>
		public AxisX AxisX
		{
			get { return this.m_AxisX; }
			set { this.m_AxisX = value; }
		}



		/// <summary>
		/// The Y axis
		/// </summary>
		public AxisY AxisY
		{
			get { return this.m_AxisY; }
			set { this.m_AxisY = value; }
		}
		#endregion


		#region Constructors

		/// <summary>
		/// With an empty rectangle the pixel ratio is 0/0, which is NaN, until ResizePix is called
		/// with a real size.
		/// </summary>
		public PanelDraw() : this( new Rectangle(0, 0, 0, 0) )
		{
		}


		public PanelDraw(Rectangle rect)
		{
			SetPanelPix(rect);

			m_AxisX = new AxisX( 0.0, 0.0, rect.Left, rect.Right );
			m_AxisY = new AxisY( 0.0, 0.0, rect.Top, rect.Bottom );
		}
		#endregion


		#region Set vars

		/// <summary>
		/// Redimension the panel when its pixels area changes
		/// </summary>
		/// <param name="rect">The new panel area in pixels</param>
		public void ResizePix( Rectangle rect )
		{
			SetPanelPix(rect);

			// Width over height of the panel in pixels; a height of 0 gives infinity or NaN.
			m_RatioPix = (double) rect.Width / rect.Height;
			this.AxisX.MinPix = rect.Left;
			this.AxisX.MaxPix = rect.Right;
			this.AxisY.MinPix = rect.Top;
			this.AxisY.MaxPix = rect.Bottom;

			
			double width = System.Math.Abs( AxisX.Max - AxisX.Min );
			double height = System.Math.Abs( AxisY.Max - AxisY.Min );

			// Stretches the world axis that is short for the panel's shape so one world unit has
			// the same size in pixels on X and Y; for width 300, height 100 and a pixel ratio of 2,
			// Y grows by 25 on each side to reach 150.
			if( width > height * RatioPix )
			{
				double temp = width / RatioPix;
				AxisY.Min -= (temp-height) * 0.5;
				AxisY.Max += (temp-height) * 0.5;
			}
			else
			{
				double temp = height * RatioPix;
				AxisX.Min -= (temp-width) * 0.5;
				AxisX.Max += (temp-width) * 0.5;
			}
		}



		/// <summary>
		/// Redimension the panel when the coordinates in the world changes
		/// </summary>
		public void ResizeWorld( RectangleD rect )
		{
			AxisX.Min = rect.Left;
			AxisX.Max = rect.Right;
			// Screen Y grows downwards, so the world top is stored as the Y maximum.
			AxisY.Min = rect.Bottom;
			AxisY.Max = rect.Top;

			// The world is compared with the panel's shape, so the shorter side is widened and
			// nothing of the rectangle is cut off.
			if( rect.Width > rect.Height * RatioPix )
			{
				// With a fixed Y axis, the world Y range is kept exactly as given and the aspect
				// ratio is not preserved.
				if( !this.m_IsAxisYFixed )
				{
					double temp = rect.Width / RatioPix;
					AxisY.Min -= (temp - rect.Height) * 0.5;
					AxisY.Max += (temp - rect.Height) * 0.5;
				}
			}
			else
			{
				double temp = rect.Height * RatioPix;
				AxisX.Min -= (temp - rect.Width) * 0.5;
				AxisX.Max += (temp - rect.Width) * 0.5;
			}

			// The rectangle is built from the axes after they are stretched, so PanelWorld matches
			// what is actually shown.
			RectangleD worldRect = new RectangleD( AxisX.Min, AxisX.Max, AxisY.Max, AxisY.Min ); 
			SetPanelWorld( worldRect );
		}

		#endregion




		public void Draw( Graphics g, GraphicalSetting setting )
		{
			if( m_AxisY != null )
				m_AxisY.Draw( g, setting );

			if( m_AxisX != null )
				m_AxisX.Draw( g, setting );
		}


		private void SetPanelWorld( RectangleD panelWorld )
		{
			m_PanelWorld = panelWorld;
			m_RatioWorld = panelWorld.Width / panelWorld.Height;
		}


		private void SetPanelPix( Rectangle panelPix )
		{
			m_PanelPix = panelPix;
			m_RatioPix = (double)panelPix.Width / panelPix.Height;
		}
	}
}
