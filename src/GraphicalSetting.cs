using System;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// Loads and stores the graphical setting
	/// </summary>
	public class GraphicalSetting : System.IDisposable
	{
		/* Defaults */
		public struct Default
		{
			/// <summary>
			/// A static field in a struct, so changing it affects every reader of the default.
			/// </summary>
			public static bool ShowScale = true;
		}

		// ---- admin
		private bool m_ShowScale = default(bool);
		private XmlDrawProperties m_GeomProp = null;
		private PanelDraw m_PanelDraw = null;


		#region Constants

		private const string ROOT = "GraphSetting.";
		private const string SCALE = "GraphSetting.Scale";
		private const string CGPOINT = "GraphSetting.CgPoint";
		private const string PLANFEATURE = "GraphSetting.PlanFeature";
		private const string PARCEL = "GraphSetting.Parcel";
		private const string ALIGNMENT = "GraphSetting.Alignment";

		#endregion



		#region Proeprties

		/// <summary>
		/// Indicate if the scale must be draw or not
		/// </summary>
		public bool ShowScale
		{
			get { return m_ShowScale; }
			set { m_ShowScale = value; }
		}


		/// <summary>
		/// Gets or sets the drawing properties af a geomety
		/// </summary>
		public XmlDrawProperties GeometryProperties
		{
			get { return m_GeomProp; }
			set { m_GeomProp = value; }
		}


		public PanelDraw PanelDraw
		{
			get { return this.m_PanelDraw; }
			set { this.m_PanelDraw = value; }
		}
		#endregion


		#region Constructors

		/// <summary>
		/// The draw properties are created here and released in Dispose.
		/// </summary>
		public GraphicalSetting()
		{
			m_GeomProp = new XmlDrawProperties();
		}

		~GraphicalSetting()
		{
		}
		#endregion

		#region Note about IDispose

		/* Note: IDisposable has been implemented to publish a FxCop compatible public Dispose oveload */


		public void Dispose()
		{
			if( m_GeomProp != null )
				m_GeomProp.Dispose();
		}
		#endregion



	} // End GraphicalSetings
}
