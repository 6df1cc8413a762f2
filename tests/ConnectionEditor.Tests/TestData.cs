using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Editor;
using Xunit;
using ZENLARIX.LandXml;

// The editor keeps its state in the Model singleton, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConnectionEditor.Tests
{
	/// <summary>
	/// Builds small LandXML files.
	/// </summary>
	internal static class LandXml
	{
		public static string File(params string[] alignments)
		{
			return "<LandXML xmlns='http://www.landxml.org/schema/LandXML-1.2' version='1.2'><Alignments>"
				+ string.Concat(alignments) + "</Alignments></LandXML>";
		}

		public static string Alignment(params string[] sections)
		{
			return "<Alignment name='A'><CrossSects>" + string.Concat(sections) + "</CrossSects></Alignment>";
		}

		public static string Section(double station, params string[] layers)
		{
			return "<CrossSect sta='" + station.ToString(CultureInfo.InvariantCulture) + "'>" + string.Concat(layers) + "</CrossSect>";
		}

		/// <summary>
		/// A layer with points given as "name offset height" or "offset height".
		/// </summary>
		public static string Layer(string name, params string[] points)
		{
			return "<DesignCrossSectSurf name='" + name + "'>" + string.Concat(points.Select(Point)) + "</DesignCrossSectSurf>";
		}

		private static string Point(string point)
		{
			string[] parts = point.Split(' ');
			return (parts.Length == 3)
				? "<CrossSectPnt name='" + parts[0] + "'>" + parts[1] + " " + parts[2] + "</CrossSectPnt>"
				: "<CrossSectPnt>" + point + "</CrossSectPnt>";
		}

		public static string Write(string xml)
		{
			string path = Path.GetTempFileName();
			System.IO.File.WriteAllText(path, xml);
			return path;
		}

		public static XmlAlignment Parse(string xml)
		{
			ParserLandXML parser = new ParserLandXML(Write(xml));
			parser.Parse();
			return parser.XmlAlignment;
		}

		public static string Sample
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "road.xml"); }
		}
	}

	/// <summary>
	/// The editor opened on a file, as Main opens it.
	/// </summary>
	internal sealed class OpenEditor : IDisposable
	{
		private readonly ConnectionEditorDlg m_Form;

		public OpenEditor(string file, double chainage = double.NaN)
		{
			Model.Instance.LandXmlFile = file;
			if (!double.IsNaN(chainage))
				Model.Instance.ChainageStart = chainage;
			m_Form = new ConnectionEditorDlg();
			m_Form.Show();
		}

		public OpenEditor(ConnectionEditorDlg form)
		{
			m_Form = form;
			m_Form.Show();
		}

		public XmlAlignment Alignment { get { return Model.Instance.XmlAlignment; } }

		public MainCtrl MainCtrl
		{
			get { return Find<MainCtrl>("_mainCtrl"); }
		}

		/// <summary>
		/// A part of the form, by its field name.
		/// </summary>
		public T Find<T>(string name)
		{
			return (T)typeof(ConnectionEditorDlg).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
		}

		public DrawXZCtrl View(int number)
		{
			return Find<DrawXZCtrl>("drawXZCtrl" + number);
		}

		public SelectVertexCtrl Table(int number)
		{
			return Find<SelectVertexCtrl>("selectVertexCtrl" + number);
		}

		public ToolStripItem Action(string name)
		{
			return Find<ToolStripItem>(name);
		}

		/// <summary>
		/// Clicks a tool bar button: its tool strip raises ItemClicked, as on a mouse click.
		/// </summary>
		public void Click(string name)
		{
			ToolStripItem item = Action(name);
			typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });
		}

		public double[] ShownChainages()
		{
			return Enumerable.Range(1, 3).Select(i => View(i).CrChainage == null ? double.NaN : View(i).CrChainage.Chainage).ToArray();
		}

		/// <summary>
		/// Picks a vertex of the layer in a view, as picking it in the view's table does.
		/// </summary>
		public CrVertex Select(int view, int vertex, string layerName = "P")
		{
			ChangeSelectedVertexEventArgs e = new ChangeSelectedVertexEventArgs();
			e.CrChainage = View(view).CrChainage;
			e.CrLayer = e.CrChainage.GetLayer(layerName);
			e.CrVertex = e.CrLayer.CrVertexCollection[vertex];
			View(view).ChangeSelectedVertex(Table(view), e);
			return e.CrVertex;
		}

		public void Dispose()
		{
			m_Form.Close();
			m_Form.Dispose();
		}
	}
}
