//------------------------------------------------------------------------------
// Strongly typed resource class over Resource.resx, in the form the resource designer writes.
//------------------------------------------------------------------------------

namespace Editor
{
	internal class Resource
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resource()
		{
		}

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
					resourceMan = new global::System.Resources.ResourceManager("Editor.Resource", typeof(Resource).Assembly);
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static global::System.Drawing.Icon Play
		{
			get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Play", resourceCulture))); }
		}

		internal static global::System.Drawing.Icon Selected
		{
			get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Selected", resourceCulture))); }
		}

		internal static global::System.Drawing.Icon Stop
		{
			get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Stop", resourceCulture))); }
		}
	}
}
