using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Joins a vertex of the chainage before (back) to a vertex of this chainage (front).
	/// A continue connection has only a back vertex.
	/// </summary>
	public class CrVertexConnection
	{
		private CrVertex m_CrVertexBack;
		private CrVertex m_CrVertexFront;

		public CrVertexConnection(CrVertex back, CrVertex front)
		{
			m_CrVertexBack = back;
			m_CrVertexFront = front;
		}

		public CrVertex CrVertexBack { get { return m_CrVertexBack; } }
		public CrVertex CrVertexFront { get { return m_CrVertexFront; } }
	}

	/// <summary>
	/// The connections of a layer from the chainage before into this chainage.
	/// </summary>
	public class CrConnections
	{
		private List<CrVertexConnection> m_LinkCollection = new List<CrVertexConnection>();
		private List<CrVertexConnection> m_InterpolateCollection = new List<CrVertexConnection>();
		private List<CrVertexConnection> m_ContinueCollection = new List<CrVertexConnection>();

		/// <summary>
		/// Connections made by hand.
		/// </summary>
		public List<CrVertexConnection> LinkCollection { get { return m_LinkCollection; } }

		/// <summary>
		/// Connections made by the auto-connect rules.
		/// </summary>
		public List<CrVertexConnection> InterpolateCollection { get { return m_InterpolateCollection; } }

		/// <summary>
		/// Back vertices that run on into this chainage without a front vertex.
		/// </summary>
		public List<CrVertexConnection> ContinueCollection { get { return m_ContinueCollection; } }

		/// <summary>
		/// The index of the connection of that pair in the collection, or -1.
		/// </summary>
		public static int SearchConnection(CrVertex front, CrVertex back, List<CrVertexConnection> collection)
		{
			return collection.FindIndex(c => c.CrVertexFront == front && c.CrVertexBack == back);
		}

		public void Connect(CrVertex front, CrVertex back)
		{
			if (SearchConnection(front, back, m_LinkCollection) < 0 && SearchConnection(front, back, m_InterpolateCollection) < 0)
				m_LinkCollection.Add(new CrVertexConnection(back, front));
		}

		public void Disconnect(CrVertex front, CrVertex back)
		{
			m_LinkCollection.RemoveAll(c => c.CrVertexFront == front && c.CrVertexBack == back);
			m_InterpolateCollection.RemoveAll(c => c.CrVertexFront == front && c.CrVertexBack == back);
		}

		public void Continue(CrVertex back)
		{
			if (SearchConnection(null, back, m_ContinueCollection) < 0)
				m_ContinueCollection.Add(new CrVertexConnection(back, null));
		}

		public void Break(CrVertex back)
		{
			m_ContinueCollection.RemoveAll(c => c.CrVertexBack == back);
		}

		/// <summary>
		/// Removes every connection of every kind.
		/// </summary>
		public void Clear()
		{
			m_LinkCollection.Clear();
			m_InterpolateCollection.Clear();
			m_ContinueCollection.Clear();
		}

		/// <summary>
		/// The direct and the interpolated connections.
		/// </summary>
		public IEnumerable<CrVertexConnection> Links
		{
			get { return m_LinkCollection.Concat(m_InterpolateCollection); }
		}
	}

	/// <summary>
	/// The layer-wide work on connections: auto-connect rules, disconnecting and naming.
	/// </summary>
	public class XmlCrossSectsHelper
	{
		private XmlCrossSects m_CrossSects;
		private List<VertexLinker> m_AutoConnectRules = new List<VertexLinker>();

		public XmlCrossSectsHelper(XmlCrossSects crossSects)
		{
			m_CrossSects = crossSects;
		}

		public List<VertexLinker> AutoConnectRules { get { return m_AutoConnectRules; } }

		/// <summary>
		/// Runs the rules, lowest priority first, on every two neighbouring chainages that have the
		/// layer. A rule sees only the vertices that no connection of that pair links yet.
		/// </summary>
		public void AutoConnect(string layerName)
		{
			List<VertexLinker> rules = m_AutoConnectRules.OrderBy(r => r.Priority).ToList();
			List<CrChainage> chainages = m_CrossSects.ChainageCollection;
			for (int i = 1; i < chainages.Count; i++)
			{
				CrLayer back = chainages[i - 1].GetLayer(layerName);
				CrLayer front = chainages[i].GetLayer(layerName);
				if (back == null || front == null)
					continue;
				CrConnections connections = front.CrConnections;
				foreach (VertexLinker rule in rules)
				{
					List<CrVertex> backFree = back.CrVertexCollection
						.Where(v => !connections.Links.Concat(connections.ContinueCollection).Any(c => c.CrVertexBack == v)).ToList();
					List<CrVertex> frontFree = front.CrVertexCollection
						.Where(v => !connections.Links.Any(c => c.CrVertexFront == v)).ToList();
					rule.Link(backFree, frontFree, connections);
				}
			}
		}

		/// <summary>
		/// Removes every connection of the layer in all chainages.
		/// </summary>
		public void Disconnect(string layerName)
		{
			foreach (CrChainage chainage in m_CrossSects.ChainageCollection)
			{
				CrLayer layer = chainage.GetLayer(layerName);
				if (layer != null)
					layer.CrConnections.Clear();
			}
		}

		/// <summary>
		/// Names the vertices of the layer "layer:n" along their connections: a vertex linked to a
		/// back vertex takes its name, any other the next number.
		/// </summary>
		public void VertexNaming(string layerName)
		{
			int number = 0;
			foreach (CrChainage chainage in m_CrossSects.ChainageCollection)
			{
				CrLayer layer = chainage.GetLayer(layerName);
				if (layer == null)
					continue;
				foreach (CrVertex vertex in layer.CrVertexCollection)
				{
					CrVertexConnection link = layer.CrConnections.Links.FirstOrDefault(c => c.CrVertexFront == vertex);
					vertex.Name = (link != null) ? link.CrVertexBack.Name : layerName + ":" + (++number);
				}
			}
		}
	}

	/// <summary>
	/// An auto-connect rule. Rules run from the lowest priority up.
	/// </summary>
	public abstract class VertexLinker
	{
		private int m_Priority;

		protected VertexLinker(int priority)
		{
			m_Priority = priority;
		}

		public int Priority { get { return m_Priority; } }

		/// <summary>
		/// Connects vertices of the back and front lists, which hold the vertices not linked yet.
		/// </summary>
		public abstract void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections);

		/// <summary>
		/// Adds an interpolated connection and takes both vertices off their lists.
		/// </summary>
		protected static void Interpolate(List<CrVertex> back, List<CrVertex> front, CrVertex backVertex, CrVertex frontVertex, CrConnections connections)
		{
			connections.InterpolateCollection.Add(new CrVertexConnection(backVertex, frontVertex));
			back.Remove(backVertex);
			front.Remove(frontVertex);
		}

		/// <summary>
		/// Links each back vertex to the first front vertex that matches it.
		/// </summary>
		protected static void LinkMatching(List<CrVertex> back, List<CrVertex> front, CrConnections connections, Func<CrVertex, CrVertex, bool> match)
		{
			foreach (CrVertex backVertex in back.ToArray())
			{
				CrVertex frontVertex = front.FirstOrDefault(f => match(backVertex, f));
				if (frontVertex != null)
					Interpolate(back, front, backVertex, frontVertex, connections);
			}
		}
	}

	/// <summary>
	/// Links vertices with the same, non-empty name.
	/// </summary>
	public class NameVertexLinker : VertexLinker
	{
		public NameVertexLinker(int priority) : base(priority) { }

		public override void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections)
		{
			LinkMatching(back, front, connections, (b, f) => !string.IsNullOrEmpty(b.Name) && b.Name == f.Name);
		}
	}

	/// <summary>
	/// Links vertices at the same offset.
	/// </summary>
	public class OffsetVertexLinker : VertexLinker
	{
		private const double Tolerance = 0.0005;

		public OffsetVertexLinker(int priority) : base(priority) { }

		public override void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections)
		{
			LinkMatching(back, front, connections, (b, f) => Math.Abs(b.Offset - f.Offset) < Tolerance);
		}
	}

	/// <summary>
	/// Links the first vertices of both sides, and the last ones.
	/// </summary>
	public class EndVertexLinker : VertexLinker
	{
		public EndVertexLinker(int priority) : base(priority) { }

		public override void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections)
		{
			if (back.Count > 0 && front.Count > 0)
				Interpolate(back, front, back[0], front[0], connections);
			if (back.Count > 0 && front.Count > 0)
				Interpolate(back, front, back[back.Count - 1], front[front.Count - 1], connections);
		}
	}

	/// <summary>
	/// Links the closest pair by offset, again and again, until one side has none left.
	/// </summary>
	public class ProximityVertexLinker : VertexLinker
	{
		public ProximityVertexLinker(int priority) : base(priority) { }

		public override void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections)
		{
			while (back.Count > 0 && front.Count > 0)
			{
				var closest = back.SelectMany(b => front.Select(f => new { Back = b, Front = f }))
					.OrderBy(p => Math.Abs(p.Back.Offset - p.Front.Offset)).First();
				Interpolate(back, front, closest.Back, closest.Front, connections);
			}
		}
	}

	/// <summary>
	/// Lets every back vertex that is still unconnected continue into the chainage.
	/// </summary>
	public class ContinueUnconnectedLinker : VertexLinker
	{
		public ContinueUnconnectedLinker(int priority) : base(priority) { }

		public override void Link(List<CrVertex> back, List<CrVertex> front, CrConnections connections)
		{
			foreach (CrVertex backVertex in back)
				connections.Continue(backVertex);
			back.Clear();
		}
	}
}
