using System.Collections;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// Singleton
	/// </summary>
	public class Model
	{
		/* Singleton */
		private static Model _instance = null;

		/* Categories */
		public enum ToolBarButton
		{
			None,
			ZoomIn,
			ZoomOut,
			Layers
		}


		/* Attributes */
		private XmlAlignment m_XmlAlignment = null;
		private LayersToolBox m_LayersCtrl = null;
		private ArrayList m_LayerCollection = null;
		private ToolBarButton m_ButtonPressed = ToolBarButton.None;
		private string m_LandXmlFile = null;
		/// <summary>
		/// NaN means no start chainage has been set.
		/// </summary>
		private double m_ChainageStart = double.NaN;


		#region Properties


		/// <summary>
		/// Gets or sets the XML alignment
		/// </summary>
		public XmlAlignment XmlAlignment
		{
			get { return this.m_XmlAlignment; }
			set { this.m_XmlAlignment = value; }
		}


		/// <summary>
		/// Gets or sets the toolbox for layers (visibility, selction, etc)
		/// </summary>
		public LayersToolBox LayersCtrl
		{
			get { return this.m_LayersCtrl; }
			set { this.m_LayersCtrl = value; }
		}


		/// <summary>
		/// Gets or sets the layers
		/// </summary>
		public ArrayList LayerCollection
		{
			get { return this.m_LayerCollection; }
			set { this.m_LayerCollection = value; }
		}


		/// <summary>
		/// Gets or sets the toolbar button pressed
		/// </summary>
		public ToolBarButton ButtonPressed
		{
			get { return this.m_ButtonPressed; }
			set { this.m_ButtonPressed = value; }
		}


		/// <summary>
		/// Gets or sets the file path where the imported landXML is located
		/// </summary>
		public string LandXmlFile
		{
			get { return this.m_LandXmlFile; }
			set { this.m_LandXmlFile = value; }
		}


		/// <summary>
		/// Gets or sets the chainage of the start of the road design
		/// </summary>
		public double ChainageStart
		{
			get { return this.m_ChainageStart; }
			set { this.m_ChainageStart = value; }
		}
		#endregion


		#region Message handlers

		public void Clear()
		{
			// Drops the shared instance, so the next Instance access creates a fresh Model with
			// default values.
			_instance = null;
		}

		#endregion



		#region Constructors

		protected Model()
		{
			m_ButtonPressed = ToolBarButton.None;
		}
		#endregion


		/// <summary>
		/// Singleton instance
		/// </summary>
		public static Model Instance
		{
			get
			{
				// Created on first use; there is no locking, so it must only be accessed from the
				// UI thread.
				if( _instance == null )
					_instance = new Model();
					
				return _instance;
			}
		}
	}
}
