using System;
using System.Collections.Generic;
using System.Drawing;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Turns a world coordinate into a screen coordinate.
	/// </summary>
	public delegate float TransformCoord(double value);

	/// <summary>
	/// How a geometry is drawn: the pen and the transforms of both axes.
	/// </summary>
	public class XmlDrawProperties : IDisposable
	{
		private Pen m_Pen = Pens.Black;
		private TransformCoord m_TransformX;
		private TransformCoord m_TransformY;

		/// <summary>
		/// The pen belongs to whoever assigned it, so Dispose leaves it alone.
		/// </summary>
		public Pen Pen { get { return m_Pen; } set { m_Pen = value; } }
		public TransformCoord TransformX { get { return m_TransformX; } set { m_TransformX = value; } }
		public TransformCoord TransformY { get { return m_TransformY; } set { m_TransformY = value; } }

		/// <summary>
		/// Nothing is created here, so nothing is released.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public abstract class XmlGeometry
	{
		public abstract void Draw(Graphics g, XmlDrawProperties properties);
	}

	public class XmlLine : XmlGeometry
	{
		private Line3D m_Geometry = new Line3D();

		public Line3D Geometry { get { return m_Geometry; } }

		public override void Draw(Graphics g, XmlDrawProperties properties)
		{
			g.DrawLine(properties.Pen,
				properties.TransformX(m_Geometry.PointStart.X), properties.TransformY(m_Geometry.PointStart.Y),
				properties.TransformX(m_Geometry.PointEnd.X), properties.TransformY(m_Geometry.PointEnd.Y));
		}
	}

	public class XmlGeometryCollection : List<XmlGeometry>
	{
	}
}
