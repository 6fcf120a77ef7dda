using System;
using System.IO;
using System.Xml;

namespace WebXML
{
	/// <summary>
	/// An XML document for a page. A document made by Build is written through GetWriter and
	/// parsed the first time it is read.
	/// </summary>
	public class XmlDoc
	{
		private XmlDocument _document;
		private StringWriter _text;
		private XmlTextWriter _writer;

		private XmlDoc(){
			_text = new StringWriter();
		}
		public XmlDoc(string xml){
			_document = new XmlDocument();
			_document.LoadXml(xml);
		}
		public static XmlDoc Build(){
			return new XmlDoc();
		}
		/// <summary>
		/// Always the same writer, since XmlSession.XmlOutput asks for it on every use.
		/// </summary>
		public XmlTextWriter GetWriter(){
			if (_writer == null)
				_writer = new XmlTextWriter(_text);
			return _writer;
		}
		internal XmlDocument Document{
			get{
				if (_document == null){
					if (_writer != null)
						_writer.Flush();
					_document = new XmlDocument();
					_document.LoadXml(_text.ToString());
				}
				return _document;
			}
		}
		public object toNodeSet(){
			return Document.CreateNavigator().Select("/");
		}
	}
}
