using System;
using System.Xml;
using WebXML;

namespace WebXMLExample
{
	/// <summary>
	/// Writes a small page through XmlSession: the XML is written to XmlOutput, and Flush
	/// transforms it with DefaultXsl, page.xsl, shipped beside the program, onto the console.
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			XmlSession.Begin(Console.Out);
			XmlSession.LocalPath = AppDomain.CurrentDomain.BaseDirectory;
			XmlTextWriter xml = XmlSession.XmlOutput;
			xml.WriteStartElement("page");
			xml.WriteElementString("title", "Playlists");
			xml.WriteElementString("items", "<list><item>Party</item><item>Road Mix</item></list>");
			xml.WriteEndElement();
			XmlSession.DefaultXsl = new XslDoc(XmlSession.LocalPath + "/page.xsl");
			XmlSession.Flush();
			Console.WriteLine();
		}
	}
}
