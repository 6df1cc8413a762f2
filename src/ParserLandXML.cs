/*
 * Reads a LandXML file forward as an XmlTextReader and keeps the single alignment found under an
 * Alignments element. Parse scans elements, hands the reader itself to XmlAlignments at each
 * Alignments node, and closes the file in every case.
 */
using System;
using System.Xml;
using ZENLARIX.LandXml;

namespace Editor
{
	/// <summary>
	/// Summary description for ParserLandXML.
	/// </summary>
	public class ParserLandXML : System.Xml.XmlTextReader
	{


		private ZENLARIX.LandXml.XmlAlignment m_XmlAlignment;

		public ZENLARIX.LandXml.XmlAlignment XmlAlignment
		{
			get
			{
				return m_XmlAlignment;
			}
		}

		protected ParserLandXML()
		{
		}

		public ParserLandXML(string fileName):base(fileName){}
	
		/// <summary>
		/// XML errors, including the one raised when Alignments holds other than exactly one
		/// alignment, are written to the console and end parsing. The method returns true either
		/// way, and XmlAlignment stays null if no alignment was read.
		/// </summary>
		public bool Parse()
		{
			try
			{
				WhitespaceHandling = WhitespaceHandling.None;
				// With no resolver, external DTDs and entities are not fetched.
				XmlResolver = null;
				while (this.Read()) 
				{
					if ( NodeType == XmlNodeType.Element ) 
					{
						if(Name == "Alignments")
							this.StartElementAligment(this);
					}
				}
			}
			catch (XmlException ex) 
			{
				Console.WriteLine(ex.Message);
			}
			finally 
			{
				Close (); // close file
			}
			return true;
		}

		private void StartElementAligment(System.Xml.XmlTextReader oNode)
		{
			switch (oNode.Name)
			{
				case "Alignments":
					XmlAlignments alignments = new XmlAlignments(oNode);
					// Exactly one alignment is accepted; zero or several throw.
					if(alignments.AlignmentCollection.Count==1)
					{
						m_XmlAlignment = alignments.AlignmentCollection[0];
					}
					else
						throw(new System.Xml.XmlException("Alignment not readed",null));


					break;
				default:
					break;
			}
			
		}
	}
}
