/*
 * Event payload holding three independently settable references (a chainage, a layer and a vertex)
 * with no validation; the parameterless constructor leaves all three null until the sender assigns
 * them.
 */
using System;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// Summary description for ChangeSelectedVertexEventArgs.
	/// </summary>
	public class ChangeSelectedVertexEventArgs : EventArgs
	{
		private ZENLARIX.LandXml.CrChainage m_CrChainage;
		private ZENLARIX.LandXml.CrLayer m_CrLayer;
		private ZENLARIX.LandXml.CrVertex m_CrVertex;
		public ChangeSelectedVertexEventArgs(){}

		public CrChainage CrChainage
		{
			get{return m_CrChainage;}
			set{m_CrChainage = value;}
		}

		public CrLayer CrLayer
		{
			get{return m_CrLayer;}
			set{m_CrLayer = value;}
		}

		public CrVertex CrVertex
		{
			get{return m_CrVertex;}
			set{m_CrVertex = value;}
		}

	}
}
