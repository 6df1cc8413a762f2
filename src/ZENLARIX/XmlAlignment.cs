using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// The alignments of a LandXML &lt;Alignments&gt; element.
	/// </summary>
	public class XmlAlignments
	{
		private AlignmentCollection m_AlignmentCollection = new AlignmentCollection();

		/// <summary>
		/// Reads the &lt;Alignments&gt; element the reader stands on, and leaves the reader on its end.
		/// </summary>
		public XmlAlignments(XmlTextReader reader)
		{
			using (XmlReader subtree = reader.ReadSubtree())
			{
				foreach (XElement alignment in Children(XElement.Load(subtree), "Alignment"))
					m_AlignmentCollection.Add(new XmlAlignment(alignment));
			}
		}

		public AlignmentCollection AlignmentCollection { get { return m_AlignmentCollection; } }

		/// <summary>
		/// The child elements with that local name, whatever their namespace.
		/// </summary>
		internal static IEnumerable<XElement> Children(XElement element, string localName)
		{
			return element.Elements().Where(e => e.Name.LocalName == localName);
		}

		internal static double ToDouble(string text)
		{
			return double.Parse(text, CultureInfo.InvariantCulture);
		}
	}

	public class AlignmentCollection : List<XmlAlignment>
	{
	}

	public class XmlAlignment
	{
		private XmlCrossSects m_CrossSects;

		public XmlAlignment(XElement element)
		{
			XElement crossSects = XmlAlignments.Children(element, "CrossSects").FirstOrDefault();
			if (crossSects != null)
				m_CrossSects = new XmlCrossSects(crossSects);
		}

		/// <summary>
		/// Null when the alignment has no &lt;CrossSects&gt;.
		/// </summary>
		public XmlCrossSects CrossSects { get { return m_CrossSects; } }
	}

	/// <summary>
	/// The cross sections of an alignment, by ascending station.
	/// </summary>
	public class XmlCrossSects
	{
		private List<CrChainage> m_ChainageCollection;
		private List<string> m_LayerNameCollection = new List<string>();
		private XmlCrossSectsHelper m_Helper;

		public XmlCrossSects(XElement element)
		{
			m_ChainageCollection = XmlAlignments.Children(element, "CrossSect")
				.Select(e => new CrChainage(e)).OrderBy(c => c.Chainage).ToList();
			foreach (CrChainage chainage in m_ChainageCollection)
				foreach (CrLayer layer in chainage.LayerCollection)
					if (!m_LayerNameCollection.Contains(layer.Name))
						m_LayerNameCollection.Add(layer.Name);
			m_Helper = new XmlCrossSectsHelper(this);
		}

		public List<CrChainage> ChainageCollection { get { return m_ChainageCollection; } }

		/// <summary>
		/// The distinct layer names, in the order they first appear.
		/// </summary>
		public List<string> LayerNameCollection { get { return m_LayerNameCollection; } }

		public XmlCrossSectsHelper Helper { get { return m_Helper; } }

		/// <summary>
		/// The first chainage past the station, or null.
		/// </summary>
		public CrChainage GetChainageNext(double station)
		{
			return m_ChainageCollection.FirstOrDefault(c => c.Chainage > station);
		}

		/// <summary>
		/// Renames the vertices named oldName of the layer in the chainages from lowChainage to
		/// highChainage, and in the edited vertex's own chainage. Returns how many were renamed.
		/// </summary>
		public int RenameVertex(string layerName, double chainage, double lowChainage, double highChainage, string oldName, string newName)
		{
			int renamed = 0;
			foreach (CrChainage crChainage in m_ChainageCollection)
			{
				bool inRange = crChainage.Chainage >= lowChainage && crChainage.Chainage <= highChainage;
				CrLayer layer = crChainage.GetLayer(layerName);
				if (layer == null || !(inRange || crChainage.Chainage == chainage))
					continue;
				foreach (CrVertex vertex in layer.CrVertexCollection)
				{
					if (vertex.Name == oldName)
					{
						vertex.Name = newName;
						renamed++;
					}
				}
			}
			return renamed;
		}

		public void RenameLayerName(string beforeName, string newName)
		{
			foreach (CrChainage chainage in m_ChainageCollection)
			{
				CrLayer layer = chainage.GetLayer(beforeName);
				if (layer != null)
					layer.Name = newName;
			}
			int index = m_LayerNameCollection.IndexOf(beforeName);
			if (index >= 0)
				m_LayerNameCollection[index] = newName;
		}
	}

	/// <summary>
	/// One cross section (&lt;CrossSect&gt;): its station and its layers.
	/// </summary>
	public class CrChainage
	{
		private double m_Chainage;
		private List<CrLayer> m_LayerCollection;

		public CrChainage(XElement element)
		{
			m_Chainage = XmlAlignments.ToDouble((string)element.Attribute("sta"));
			m_LayerCollection = XmlAlignments.Children(element, "DesignCrossSectSurf")
				.Select(e => new CrLayer(e)).ToList();
		}

		public double Chainage { get { return m_Chainage; } }

		public List<CrLayer> LayerCollection { get { return m_LayerCollection; } }

		/// <summary>
		/// The layer of that name in this chainage, or null.
		/// </summary>
		public CrLayer GetLayer(string name)
		{
			return m_LayerCollection.FirstOrDefault(l => l.Name == name);
		}
	}

	/// <summary>
	/// One design surface (&lt;DesignCrossSectSurf&gt;) of a chainage.
	/// </summary>
	public class CrLayer
	{
		private string m_Name;
		private CrVertexCollection m_CrVertexCollection = new CrVertexCollection();
		private CrConnections m_CrConnections = new CrConnections();

		public CrLayer(XElement element)
		{
			m_Name = (string)element.Attribute("name");
			foreach (XElement point in XmlAlignments.Children(element, "CrossSectPnt"))
				m_CrVertexCollection.Add(new CrVertex(point));
		}

		public string Name { get { return m_Name; } set { m_Name = value; } }

		public CrVertexCollection CrVertexCollection { get { return m_CrVertexCollection; } }

		/// <summary>
		/// The connections from the chainage before this one into this layer.
		/// </summary>
		public CrConnections CrConnections { get { return m_CrConnections; } }
	}

	public class CrVertexCollection : List<CrVertex>
	{
	}

	/// <summary>
	/// One point (&lt;CrossSectPnt&gt;): "offset elevation".
	/// </summary>
	public class CrVertex
	{
		private string m_Name;
		private double m_Offset;
		private double m_Height;

		public CrVertex(XElement element)
		{
			m_Name = (string)element.Attribute("name") ?? string.Empty;
			string[] values = element.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			m_Offset = XmlAlignments.ToDouble(values[0]);
			m_Height = XmlAlignments.ToDouble(values[1]);
		}

		public string Name { get { return m_Name; } set { m_Name = value; } }
		public double Offset { get { return m_Offset; } }
		public double Height { get { return m_Height; } }
	}
}
