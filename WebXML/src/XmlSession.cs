/*
 * Keeps a per-thread page-writing session, so Begin must run on a thread before the other calls.
 * Begin sets the output writer, a new XSLT argument list with a "util" extension object, and the
 * local path. Callers write strings, or build an XML document through XmlOutput. Each Write first
 * flushes that pending document, so output keeps call order. Documents are transformed with the
 * given stylesheet or DefaultXsl, and stylesheet file names are resolved against LocalPath.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Xml.Xsl;

namespace WebXML
{
	public class XmlSession
	{
		// What Begin sets belongs to the page being written on this thread.
		[ThreadStatic] public static TextWriter Output;
		[ThreadStatic] public static Hashtable _arguments;
		[ThreadStatic] public static string LocalPath;
		[ThreadStatic] public static XmlDoc _xmlOutput;
		[ThreadStatic] protected static XsltArgumentList XsltArguments;
		public static XslDoc DefaultXsl = null;


		public static XmlTextWriter XmlOutput{
			get{
				// The document is built on first use and kept until Flush or a Write sends it to
				// the transform.
				if(_xmlOutput == null)
					_xmlOutput = XmlDoc.Build();
				return _xmlOutput.GetWriter();
			}
		}
		public static void Flush(){
			if (_xmlOutput != null){
				XmlDoc doc = _xmlOutput;
				// This is cleared before writing because Write calls Flush again, and would
				// otherwise recurse on the same document.
				_xmlOutput = null;
				Write(doc);
			}
		}
		public static string GetArgument(string arg,string def){	
			String value = (String) _arguments[arg];
			if (value == null) 
				return def;
			return value;
		}
		public static String GetArgument(string arg){	
			return GetArgument(arg,null);
		}
		public static String RemoveArgument(string arg){
			return RemoveArgument(arg,null);
		}
		public static String RemoveArgument(string arg,string def){
			String value = GetArgument(arg,def);
			_arguments.Remove(arg);
			return value;
		}
		public static ICollection Arguments{
			get{
				return _arguments.Keys;
			}
		}
		public class Util{
			public object getNodes(string xml){
				if (xml != null && xml.Length > 0){
					XmlDoc doc = new XmlDoc(xml);
					return doc.toNodeSet();
				}
				return null;
			}
		}
		public static void Begin(TextWriter output){
			Output = output;
			XsltArguments = new XsltArgumentList();
			AddExtensionObject("util",new Util());
			LocalPath = "~";
		}
		public static void Write(string s){
			Write(Output,s);
		}
		public static void Write(TextWriter output,string s){
			Flush();
			if (s == null) return;
			output.Write(s);
		}
		public static void Write(XmlDoc doc){
			Write(doc,(XslDoc)null);
		}
		public static void Write(XmlDoc doc,string xslFile){
			Write(Output,doc,xslFile);
		}
		public static void Write(TextWriter output,XmlDoc doc,string xslFile){
			Write(output,doc,new XslDoc(LocalPath + "/" + xslFile));
		}
		public static bool FileExists(string fileName){
			return System.IO.File.Exists(LocalPath + "/" + fileName);
		}
		public static void AddExtensionObject(string name,object obj){
			// Removing first lets a name be registered again, as WebSession does for "util";
			// adding the same namespace twice would throw.
			XsltArguments.RemoveExtensionObject("urn:" + name);
			XsltArguments.AddExtensionObject("urn:" + name,obj);
		}
		public static void Write(XmlDoc doc,XslDoc xsl){
			Write(Output,doc,xsl);
		}

		public static void Write(TextWriter output,XmlDoc doc,XslDoc xsl){
			Flush();
			if (doc == null) 
				return;
			if (xsl == null)
				xsl = DefaultXsl;
			try{
				xsl.TransformToWriter(output,doc,XsltArguments);
			}catch(Exception ex){
				// Transform errors go into the page instead of being thrown.
				output.Write("Error: " + ex.Message + "<BR/>");
			}

		}

	}
}
