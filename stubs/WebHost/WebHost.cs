/*
 * Stand-in for xsp4, the ASP.NET web server, whose Debian package fails to start on this machine's
 * Mono (Mono.Security lacks its TLS types). It serves one site folder over HTTP on localhost:
 * WebHost --port N --root DIR. The site's bin/ must hold this assembly, which the ASP.NET runtime
 * loads in the site's application domain.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
	/// <summary>One request, as the ASP.NET runtime reads it and writes its answer.</summary>
	public class Request : SimpleWorkerRequest
	{
		readonly string m_verb;
		readonly NameValueCollection m_headers;
		readonly byte[] m_body;
		readonly MemoryStream m_out = new MemoryStream();
		public int Status = 200;
		public readonly NameValueCollection ResponseHeaders = new NameValueCollection();

		public Request(string page, string query, string verb, NameValueCollection headers, byte[] body) : base(page, query, new StringWriter())
		{
			m_verb = verb;
			m_headers = headers;
			m_body = body;
		}

		public byte[] Output { get { return m_out.ToArray(); } }

		public override string GetHttpVerbName() { return m_verb; }
		public override byte[] GetPreloadedEntityBody() { return m_body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override string GetKnownRequestHeader(int index) { return m_headers[GetKnownRequestHeaderName(index)]; }
		public override string GetUnknownRequestHeader(string name) { return m_headers[name]; }
		public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { ResponseHeaders.Add(GetKnownResponseHeaderName(index), value); }
		public override void SendUnknownResponseHeader(string name, string value) { ResponseHeaders.Add(name, value); }
		public override void SendResponseFromMemory(byte[] data, int length) { m_out.Write(data, 0, length); }

		/// <summary>A static file's bytes, as the framework's file handler sends them.</summary>
		public override void SendResponseFromFile(string filename, long offset, long length)
		{
			using (var file = File.OpenRead(filename))
			{
				file.Position = offset;
				var data = new byte[length < 0 ? file.Length - offset : length];
				int read = file.Read(data, 0, data.Length);
				m_out.Write(data, 0, read);
			}
		}
	}

	/// <summary>Runs in the site's application domain.</summary>
	public class Site : MarshalByRefObject
	{
		/// <summary>The answer: status, headers and body.</summary>
		public object[] Process(string page, string query, string verb, NameValueCollection headers, byte[] body)
		{
			var req = new Request(page, query, verb, headers, body);
			HttpRuntime.ProcessRequest(req);
			return new object[] { req.Status, req.ResponseHeaders, req.Output };
		}

		public override object InitializeLifetimeService() { return null; }
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 8080;
			string root = ".";
			for (int i = 0; i + 1 < args.Length; i += 2)
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--root") root = args[i + 1];
			var site = (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", Path.GetFullPath(root));
			var listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + port + "/");
			listener.Start();
			Console.WriteLine("Listening on http://localhost:" + port + "/");
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				try
				{
					var body = new MemoryStream();
					ctx.Request.InputStream.CopyTo(body);
					string query = ctx.Request.Url.Query.TrimStart('?');
					object[] res = site.Process(ctx.Request.Url.AbsolutePath.TrimStart('/'), query, ctx.Request.HttpMethod, new NameValueCollection(ctx.Request.Headers), body.ToArray());
					ctx.Response.StatusCode = (int)res[0];
					var headers = (NameValueCollection)res[1];
					foreach (string name in headers)
						foreach (string value in headers.GetValues(name))
							if (name == "Content-Type") ctx.Response.ContentType = value;
							else if (name != "Content-Length" && name != "Transfer-Encoding") ctx.Response.AppendHeader(name, value);
					byte[] output = (byte[])res[2];
					ctx.Response.OutputStream.Write(output, 0, output.Length);
				}
				catch (Exception ex)
				{
					// A visitor gone before the answer was written leaves the host serving the next one.
					Console.Error.WriteLine(ex);
					try
					{
						ctx.Response.StatusCode = 500;
					}
					catch (InvalidOperationException)
					{
					}
				}
				try
				{
					ctx.Response.Close();
				}
				catch (Exception ex)
				{
					Console.Error.WriteLine(ex);
				}
			}
		}
	}
}
