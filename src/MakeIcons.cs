using System.Drawing;

namespace Editor
{
	/// <summary>
	/// Draws the small marks of the views.
	/// </summary>
	public class MakeIcons
	{
		private const int CrossHalfSize = 3;

		/// <summary>
		/// A cross centred on (x, y), as a vertex is drawn.
		/// </summary>
		public static void DrawCross(Graphics g, int x, int y, Pen pen)
		{
			g.DrawLine(pen, x - CrossHalfSize, y, x + CrossHalfSize, y);
			g.DrawLine(pen, x, y - CrossHalfSize, x, y + CrossHalfSize);
		}
	}
}
