using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace WebXML
{
	/// <summary>
	/// A stylesheet file. It is loaded at its first transform, so a stylesheet that can't be
	/// loaded fails inside XmlSession.Write, which writes the error into the page.
	/// </summary>
	public class XslDoc
	{
		private string _path;
		// XslTransform, not XslCompiledTransform, which rejects the null Util.getNodes returns.
		private XslTransform _transform;

		public XslDoc(string path){
			_path = path;
		}
		public void TransformToWriter(TextWriter output,XmlDoc doc,XsltArgumentList arguments){
			if (_transform == null){
				XslTransform transform = new XslTransform();
				transform.Load(_path);
				_transform = transform;
			}
			_transform.Transform(doc.Document,arguments,output);
		}
	}
}
