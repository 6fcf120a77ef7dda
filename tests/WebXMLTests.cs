/*
 * Checks XmlSession and WebSession. Stylesheets are written to a temp folder, and page XML is
 * either built through XmlSession.XmlOutput or passed in as an XmlDoc. The result is transformed
 * into the StringWriter given to Begin. Each test calls Begin first and then sets LocalPath, so
 * stylesheet names resolve in that folder. The util prefix, bound to urn:util, reaches the
 * getNodes and encode functions. The WebSession tests build an HttpContext around a made-up
 * request to check query arguments and per-thread state.
 */
using System.IO;
using System.Web;
using WebXML;
using Xunit;

namespace iTunesLibraryManager.Tests
{
	[Collection("WebXML")]
	public class WebXMLTests
	{
		/// <summary>
		/// All tests write into one shared folder, and the same file name is overwritten on each
		/// run. exclude-result-prefixes keeps xmlns:util out of the output, so the tests can
		/// compare it as plain text.
		/// </summary>
		static string WriteStylesheet(string name, string body)
		{
			string dir = Path.Combine(Path.GetTempPath(), "webxml-tests");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, name),
				"<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:util=\"urn:util\" exclude-result-prefixes=\"util\">" +
				"<xsl:output method=\"html\" omit-xml-declaration=\"yes\"/>" + body + "</xsl:stylesheet>");
			return dir;
		}

		[Fact]
		public void PageWrittenToXmlOutputIsTransformedByTheStylesheetWithUtilNodes()
		{
			// getNodes parses the text of items as XML. Counting list/item in
			// "<list><item/><item/></list>" gives 2, so the page reads "Hi:2".
			string dir = WriteStylesheet("page.xsl",
				"<xsl:template match=\"/page\"><p><xsl:value-of select=\"title\"/>:" +
				"<xsl:value-of select=\"count(util:getNodes(string(items))/list/item)\"/></p></xsl:template>");
			StringWriter output = new StringWriter();
			XmlSession.Begin(output);
			XmlSession.LocalPath = dir;
			Assert.True(XmlSession.FileExists("page.xsl"));
			XmlSession.XmlOutput.WriteStartElement("page");
			XmlSession.XmlOutput.WriteElementString("title", "Hi");
			XmlSession.XmlOutput.WriteElementString("items", "<list><item/><item/></list>");
			XmlSession.XmlOutput.WriteEndElement();
			// Flush runs the written page through DefaultXsl, so the stylesheet must be set before
			// Flush is called.
			XmlSession.DefaultXsl = new XslDoc(dir + "/page.xsl");
			XmlSession.Flush();
			XmlSession.DefaultXsl = null;
			Assert.Equal("<p>Hi:2</p>", output.ToString().Trim());
		}

		[Fact]
		public void PageWhoseUtilNodesGetsAnEmptyStringWritesAnEmptyList()
		{
			// The items element is empty, so getNodes gets an empty string and yields no item
			// nodes. The ul therefore has no li children.
			string dir = WriteStylesheet("empty.xsl",
				"<xsl:template match=\"/\"><ul><xsl:for-each select=\"util:getNodes(string(items))/list/item\"><li/></xsl:for-each></ul></xsl:template>");
			StringWriter output = new StringWriter();
			XmlSession.Begin(output);
			XmlSession.LocalPath = dir;
			XmlSession.Write(new XmlDoc("<items/>"), "empty.xsl");
			// The CRLFs are removed because html output may put line breaks between tags.
			Assert.Equal("<ul></ul>", output.ToString().Replace("\r\n", "").Trim());
		}

		[Fact]
		public void FailingStylesheetWritesErrorIntoThePage()
		{
			// terminate="yes" makes the transform fail. Write must catch this and put the error
			// text into the page instead of throwing.
			string dir = WriteStylesheet("bad.xsl",
				"<xsl:template match=\"/\"><xsl:message terminate=\"yes\">stop</xsl:message></xsl:template>");
			StringWriter output = new StringWriter();
			XmlSession.Begin(output);
			XmlSession.LocalPath = dir;
			XmlSession.Write(new XmlDoc("<a/>"), "bad.xsl");
			Assert.StartsWith("Error: ", output.ToString());
			Assert.EndsWith("<BR/>", output.ToString());
		}

		static StringWriter BeginRequest(string query)
		{
			// HttpRequest takes the query string as its own argument, apart from the URL, so the
			// query is passed twice. Whatever the response writes ends up in body.
			HttpRequest request = new HttpRequest("page", "http://localhost/page?" + query, query);
			StringWriter body = new StringWriter();
			HttpResponse response = new HttpResponse(body);
			WebSession.Begin(new HttpContext(request, response).Server, request, response);
			return body;
		}

		[Fact]
		public void WebSessionReadsQueryArgumentsAndEncodesForAttributes()
		{
			string dir = WriteStylesheet("link.xsl",
				"<xsl:template match=\"/\"><xsl:value-of select=\"util:encode(&quot;it's a b&quot;)\"/></xsl:template>");
			StringWriter body = BeginRequest("name=query&other=1&drop=x");
			XmlSession.LocalPath = dir;
			Assert.Equal("query", WebSession.GetArgument("name"));
			Assert.Equal("1", WebSession.GetArgument("other", "d"));
			Assert.Equal("d", WebSession.GetArgument("missing", "d"));
			Assert.Equal("x", WebSession.RemoveArgument("drop"));
			Assert.Null(WebSession.GetArgument("drop"));
			// After drop is removed, name and other remain. This shows that WebSession's arguments
			// and XmlSession.Arguments are the same set.
			Assert.Equal(2, XmlSession.Arguments.Count);
			XmlSession.Write(new XmlDoc("<a/>"), "link.xsl");
			// encode uses URL form encoding: the apostrophe becomes %27 and spaces become plus
			// signs.
			Assert.Equal("it%27s+a+b", body.ToString().Trim());
		}

		[Fact]
		public void RequestsOnTwoThreadsKeepTheirOwnArgumentsAndResponses()
		{
			StringWriter mine = BeginRequest("name=mine");
			StringWriter other = null;
			System.Threading.Thread thread = new System.Threading.Thread(delegate()
			{
				other = BeginRequest("name=other");
				WebSession.Write("other");
			});
			thread.Start();
			// Join waits for the other thread to finish its whole request before this thread
			// checks its own state.
			thread.Join();

			// The other thread's BeginRequest did not replace this thread's arguments or response.
			Assert.Equal("mine", WebSession.GetArgument("name"));
			WebSession.Write("mine");
			Assert.Equal("mine", mine.ToString());
			Assert.Equal("other", other.ToString());
		}
	}
}
