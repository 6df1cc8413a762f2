using System;
using System.Windows.Forms;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// The vertex table beside a cross-section view: its chainage, with Go to move the views, and
	/// the selected vertex, which can be picked among its layer's vertices or renamed.
	/// </summary>
	public partial class SelectVertexCtrl : UserControl
	{
		public delegate void SelectVertexHandler(object sender, SelectVertexEventArgs e);

		public class SelectVertexEventArgs : EventArgs
		{
			public enum EventRaised { GoPressed, ChangeVertexName }

			private EventRaised m_EventType;
			private double m_Chainage;
			private string m_VertexName;

			public SelectVertexEventArgs(EventRaised eventType)
			{
				m_EventType = eventType;
			}

			public EventRaised EventType { get { return m_EventType; } }
			public double Chainage { get { return m_Chainage; } set { m_Chainage = value; } }
			public string VertexName { get { return m_VertexName; } set { m_VertexName = value; } }
		}

		private CrVertexCollection m_CrVertexCollection;
		private CrChainage m_CrChainage;
		private CrLayer m_CrLayer;
		private CrVertex m_CrVertex;

		/// <summary>
		/// The user picked another vertex of the layer.
		/// </summary>
		public event ChangeSelectedVertexHandler SelectedVertexChanged;

		/// <summary>
		/// The user pressed Go or entered a new vertex name.
		/// </summary>
		public event SelectVertexHandler SelectVertexEvent;

		public SelectVertexCtrl()
		{
			InitializeComponent();
		}

		#region Properties

		public string Chainage
		{
			get { return txtChainage.Text; }
			set { txtChainage.Text = value; }
		}

		public string VertexName
		{
			get { return cmbVertexName.Text; }
			set { cmbVertexName.Text = value; }
		}

		public string VertexOffSet
		{
			get { return lblOffSet.Text; }
			set { lblOffSet.Text = value; }
		}

		public string VertexHeight
		{
			get { return lblHeight.Text; }
			set { lblHeight.Text = value; }
		}

		/// <summary>
		/// Gets or sets the vertices the table offers.
		/// </summary>
		public CrVertexCollection CrVertexCollection
		{
			get { return m_CrVertexCollection; }
			set { m_CrVertexCollection = value; }
		}

		#endregion

		/// <summary>
		/// Shows the vertex of the event and offers the vertices of its layer. Raises nothing, as
		/// the views call it.
		/// </summary>
		public void ChangeSelectedVertex(object sender, ChangeSelectedVertexEventArgs e)
		{
			m_CrChainage = e.CrChainage;
			m_CrLayer = e.CrLayer;
			m_CrVertex = e.CrVertex;
			bool hasVertex = m_CrVertex != null;
			m_CrVertexCollection = (hasVertex && m_CrLayer != null) ? m_CrLayer.CrVertexCollection : null;
			VertexName = hasVertex ? m_CrVertex.Name : string.Empty;
			VertexOffSet = hasVertex ? m_CrVertex.Offset.ToString("0.000") : string.Empty;
			VertexHeight = hasVertex ? m_CrVertex.Height.ToString("0.000") : string.Empty;
			UpdateControls();
		}

		/// <summary>
		/// Fills the list with the offered vertices.
		/// </summary>
		public void UpdateControls()
		{
			string name = cmbVertexName.Text;
			cmbVertexName.Items.Clear();
			if (m_CrVertexCollection != null)
			{
				foreach (CrVertex vertex in m_CrVertexCollection)
					cmbVertexName.Items.Add(vertex.Name);
			}
			cmbVertexName.Text = name;
		}

		private void btnGo_Click(object sender, EventArgs e)
		{
			double chainage;
			if (SelectVertexEvent != null && double.TryParse(txtChainage.Text, out chainage))
			{
				SelectVertexEventArgs args = new SelectVertexEventArgs(SelectVertexEventArgs.EventRaised.GoPressed);
				args.Chainage = chainage;
				SelectVertexEvent(this, args);
			}
		}

		private void cmbVertexName_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (m_CrVertexCollection == null || cmbVertexName.SelectedIndex < 0)
				return;
			ChangeSelectedVertexEventArgs args = new ChangeSelectedVertexEventArgs();
			args.CrChainage = m_CrChainage;
			args.CrLayer = m_CrLayer;
			args.CrVertex = m_CrVertexCollection[cmbVertexName.SelectedIndex];
			ChangeSelectedVertex(this, args);
			if (SelectedVertexChanged != null)
				SelectedVertexChanged(this, args);
		}

		private void cmbVertexName_KeyDown(object sender, KeyEventArgs e)
		{
			string name = cmbVertexName.Text;
			if (e.KeyCode != Keys.Enter || m_CrVertex == null || name.Length == 0 || name == m_CrVertex.Name)
				return;
			e.Handled = true;
			if (SelectVertexEvent != null)
			{
				SelectVertexEventArgs args = new SelectVertexEventArgs(SelectVertexEventArgs.EventRaised.ChangeVertexName);
				args.VertexName = name;
				SelectVertexEvent(this, args);
			}
		}
	}
}
