using System;
using System.Web;
using System.Web.Caching;

namespace WebXML
{
	public class XmlCache
	{
		public Cache  c = new Cache();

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
			c = new Cache();
		}
		public XmlCache(){
		}
	}
}
