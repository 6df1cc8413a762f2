using System.Drawing;

namespace Editor
{
	/// <summary>
	/// A layer of the alignment as the views show it: visibility, joined sides and colour.
	/// </summary>
	public class Layer
	{
		/// <summary>
		/// The colours new layers take in turn.
		/// </summary>
		private static readonly Color[] Palette = { Color.Red, Color.Blue, Color.Green, Color.Magenta, Color.DarkOrange, Color.Teal, Color.Brown, Color.Purple };
		private static int m_NextColor = 0;

		private string m_Name;
		private bool m_IsVisible = true;
		private bool m_JoinSides = false;
		private Color m_Color;
		private Pen m_Pen;

		public Layer(string name)
		{
			m_Name = name;
			Color = Palette[m_NextColor++ % Palette.Length];
		}

		/// <summary>
		/// Starts the palette again, so a reload colours its layers as the first load did.
		/// </summary>
		public static void Reset()
		{
			m_NextColor = 0;
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public bool IsVisible
		{
			get { return m_IsVisible; }
			set { m_IsVisible = value; }
		}

		/// <summary>
		/// Gets or sets whether the views draw a line across the centre line.
		/// </summary>
		public bool JoinSides
		{
			get { return m_JoinSides; }
			set { m_JoinSides = value; }
		}

		public Color Color
		{
			get { return m_Color; }
			set
			{
				m_Color = value;
				m_Pen = new Pen(value);
			}
		}

		/// <summary>
		/// Draws in the layer's colour.
		/// </summary>
		public Pen Pen
		{
			get { return m_Pen; }
		}

		public override string ToString()
		{
			return m_Name;
		}
	}
}
