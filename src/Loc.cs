/*
 * Lazily created single instance wrapping a ResourceManager for the Editor.Loc resources in this
 * assembly. Lookups use the current thread's UI culture, which SetCultureInfo changes.
 */
using System.Resources;
using System.Drawing;
using System.Threading;
using System.Globalization;

namespace Editor
{
	internal class Loc
	{
		private static Loc instance;

		public static Loc Instance
		{
			get
			{
				if(instance != null)
					return instance;
				instance = new Loc();
				return instance;
			}
		}

		ResourceManager rm;
		

		protected Loc()
		{
			rm = new ResourceManager("Editor.Loc", this.GetType().Assembly);
		}

		/// <summary>
		/// Returns false, leaving the culture unchanged, when the name cannot be turned into a
		/// CultureInfo.
		/// </summary>
		public bool SetCultureInfo(string cultureInfo)
		{
			try
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureInfo);
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A missing resource yields the key itself, so untranslated labels still show text.
		/// </summary>
		public string GetString(string key)
		{
			string res =  rm.GetString(key);
			return (res == null)? key : res;
		}

		public string GetString(string key, string defaultString)
		{
			string res =  rm.GetString(key);
			return (res == null)? defaultString : res;
		}

		/// <summary>
		/// Casts the resource: a missing key gives null, and an entry of another type throws.
		/// </summary>
		public Icon GetIcon(string key)
		{
			return (Icon)rm.GetObject(key);
		}

		public Bitmap GetBmp(string key)
		{
			return (Bitmap)rm.GetObject(key);
		}

		public object GetObject(string key)
		{
			return rm.GetObject(key);
		}
	}
}
