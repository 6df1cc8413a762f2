using System;
using System.Drawing;

namespace ZENLARIX.Geometry
{
	/// <summary>
	/// A rectangle in world coordinates; Y grows upwards, so Top is the larger Y.
	/// A struct, so every caller works on its own copy.
	/// </summary>
	public struct RectangleD
	{
		private double m_Left;
		private double m_Right;
		private double m_Top;
		private double m_Bottom;

		/// <summary>
		/// No area collected yet; a union with it gives the other rectangle.
		/// </summary>
		public static readonly RectangleD Empty = new RectangleD(double.NaN, double.NaN, double.NaN, double.NaN);

		public RectangleD(double left, double right, double top, double bottom)
		{
			m_Left = left;
			m_Right = right;
			m_Top = top;
			m_Bottom = bottom;
		}

		public RectangleD(RectangleD other) : this(other.Left, other.Right, other.Top, other.Bottom)
		{
		}

		public double Left { get { return m_Left; } set { m_Left = value; } }
		public double Right { get { return m_Right; } set { m_Right = value; } }
		public double Top { get { return m_Top; } set { m_Top = value; } }
		public double Bottom { get { return m_Bottom; } set { m_Bottom = value; } }
		public double Width { get { return m_Right - m_Left; } }
		public double Height { get { return m_Top - m_Bottom; } }
		public bool IsEmpty { get { return double.IsNaN(m_Left); } }

		/// <summary>
		/// The union of both rectangles.
		/// </summary>
		public static RectangleD operator +(RectangleD a, RectangleD b)
		{
			if (a.IsEmpty)
				return b;
			if (b.IsEmpty)
				return a;
			return new RectangleD(Math.Min(a.Left, b.Left), Math.Max(a.Right, b.Right),
				Math.Max(a.Top, b.Top), Math.Min(a.Bottom, b.Bottom));
		}
	}

	public class Point3D
	{
		private double m_X;
		private double m_Y;

		public Point3D(double x, double y)
		{
			m_X = x;
			m_Y = y;
		}

		public double X { get { return m_X; } }
		public double Y { get { return m_Y; } }
	}

	public class Line3D
	{
		private Point3D m_PointStart = new Point3D(0, 0);
		private Point3D m_PointEnd = new Point3D(0, 0);

		public Point3D PointStart { get { return m_PointStart; } set { m_PointStart = value; } }
		public Point3D PointEnd { get { return m_PointEnd; } set { m_PointEnd = value; } }
	}

	/// <summary>
	/// Maps world values between Min and Max onto the pixels between MinPix and MaxPix.
	/// </summary>
	public class Axis
	{
		private double m_Min;
		private double m_Max;
		private int m_MinPix;
		private int m_MaxPix;
		private double m_Scale;

		public Axis(double min, double max, int minPix, int maxPix)
		{
			m_Min = min;
			m_Max = max;
			m_MinPix = minPix;
			m_MaxPix = maxPix;
			ComputeScale();
		}

		public double Min { get { return m_Min; } set { m_Min = value; } }
		public double Max { get { return m_Max; } set { m_Max = value; } }
		public int MinPix { get { return m_MinPix; } set { m_MinPix = value; } }
		public int MaxPix { get { return m_MaxPix; } set { m_MaxPix = value; } }

		/// <summary>
		/// World units per pixel, as of the last ComputeScale.
		/// </summary>
		public double Scale { get { return m_Scale; } }

		public bool IsReverse { get { return m_Min > m_Max; } }

		public void ComputeScale()
		{
			m_Scale = (m_Max - m_Min) / (m_MaxPix - m_MinPix);
		}

		/// <summary>
		/// The pixel that stands for the world value.
		/// </summary>
		public virtual float World2Screen(double value)
		{
			ComputeScale();
			return (float)(m_MinPix + (value - m_Min) / m_Scale);
		}

		/// <summary>
		/// The world value at the pixel.
		/// </summary>
		public virtual double Screen2World(double pixel)
		{
			ComputeScale();
			return m_Min + (pixel - m_MinPix) * m_Scale;
		}

		/// <summary>
		/// Draws a tick and its value at every step of the scale, along the panel's edge.
		/// </summary>
		public void Draw(Graphics g, Editor.GraphicalSetting setting)
		{
			if (setting == null || !setting.ShowScale || m_Max == m_Min)
				return;
			double low = Math.Min(m_Min, m_Max);
			double step = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(m_Max - m_Min) / 5)));
			using (Font font = new Font("Arial", 7))
			{
				for (double value = Math.Ceiling(low / step) * step; value <= Math.Max(m_Min, m_Max); value += step)
				{
					float pix = World2Screen(value);
					if (this is AxisX)
					{
						g.DrawLine(Pens.Gray, pix, 0, pix, 4);
						g.DrawString(value.ToString("0.###"), font, Brushes.Gray, pix, 5);
					}
					else
					{
						g.DrawLine(Pens.Gray, 0, pix, 4, pix);
						g.DrawString(value.ToString("0.###"), font, Brushes.Gray, 5, pix);
					}
				}
			}
		}
	}

	/// <summary>
	/// Screen X grows to the right like the world X: Min lies at MinPix.
	/// </summary>
	public class AxisX : Axis
	{
		public AxisX(double min, double max, int minPix, int maxPix) : base(min, max, minPix, maxPix)
		{
		}
	}

	/// <summary>
	/// Screen Y grows downwards: Max lies at MinPix and Min at MaxPix.
	/// </summary>
	public class AxisY : Axis
	{
		public AxisY(double min, double max, int minPix, int maxPix) : base(min, max, minPix, maxPix)
		{
		}

		public override float World2Screen(double value)
		{
			ComputeScale();
			return (float)(MaxPix - (value - Min) / Scale);
		}

		public override double Screen2World(double pixel)
		{
			ComputeScale();
			return Min + (MaxPix - pixel) * Scale;
		}
	}

	public class MyMath
	{
		/// <summary>
		/// 0 when min &lt;= value &lt;= max, negative below min, positive above max.
		/// </summary>
		public static int BetWeen(double value, double min, double max)
		{
			if (value < min)
				return -1;
			return (value > max) ? 1 : 0;
		}
	}
}
