/*
 * Adapts the XML page-writing session to ASP.NET. Begin starts the base session on the response's
 * writer, then registers the URL-encoding helper under "util", which replaces the base one. It
 * also sets the local path to the page's folder and copies the non-empty query-string keys into
 * the argument table. GetArgument lets a posted form value override the query value, but only for
 * names the query string holds. End flushes any pending XML document.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Collections;

namespace WebXML
{
	public class WebSession : XmlSession
	{
		// Requests handled at once on different threads each keep their own request and response.
		[ThreadStatic] public static System.Web.HttpServerUtility Server;
		[ThreadStatic] public static System.Web.HttpRequest Request;
		[ThreadStatic] public static System.Web.HttpResponse Response;

		protected WebSession()
		{
		}
		
		public class WebUtil:Util{
			public string encode(string url){
				// Apostrophes are escaped as well, so "it's" comes out as "it%27s".
				return Server.UrlEncode(url).Replace("'","%27");
			}
		}
		public static void Begin(System.Web.HttpServerUtility server,System.Web.HttpRequest request,System.Web.HttpResponse response){
			XmlSession.Begin(response.Output);
			XmlSession.AddExtensionObject("util",new WebUtil());
			XmlSession.LocalPath = server.MapPath(".");
			Server = server;
			Request = request;
			Response = response;
			_arguments = new Hashtable();
			foreach(String key in Request.QueryString.Keys){
				if (key != null && key.Length > 0)
					_arguments.Add(key,Request.QueryString[key]);
			}
		}
		public static void End(){
			Flush();
		}
		public new static string GetArgument(string arg,string def){	
			String value = XmlSession.GetArgument(arg,null);
			if (value == null) return def;
			String formValue = Request.Form[arg];
			if (formValue != null) return formValue;
			return value;
		}
		public new static String GetArgument(string arg){	
			return GetArgument(arg,null);
		}
		public new static String RemoveArgument(string arg){
			return RemoveArgument(arg,null);
		}
		public new static String RemoveArgument(string arg,string def){
			String value = GetArgument(arg,def);
			_arguments.Remove(arg);
			return value;
		}
	}
}
