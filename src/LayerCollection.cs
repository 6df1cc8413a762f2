namespace Editor
{

	/// <summary>
	/// LayerCollection, control layers according to CollectionBase
	/// </summary>

	public class LayerCollection : System.Collections.CollectionBase
	{
		#region Construction

		/// <summary>
		/// Holds no layer-specific members; the behaviour comes from CollectionBase.
		/// </summary>
		public LayerCollection()
		{
		}

		#endregion
	}
}
