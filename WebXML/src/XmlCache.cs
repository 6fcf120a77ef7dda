using System;
using System.Web;
using System.Web.Caching;
using System.Collections;

namespace WebXML
{
	public class XmlCache
	{
		// A Cache made with new is never initialised; the application's own one, HttpRuntime.Cache, is.
		public Cache  c = HttpRuntime.Cache;

		/// <summary>
		/// A null value removes the key, so the cache never holds null entries.
		/// </summary>
		public void Set(String key,object value){
			if (value == null)
				c.Remove(key);
			else
				c[key] = value;
		}
		public void Clear(){
			ArrayList keys = new ArrayList();
			foreach (DictionaryEntry entry in c)
				keys.Add(entry.Key);
			foreach (string key in keys)
				c.Remove(key);
		}
		public XmlCache(){
		}
	}
}
