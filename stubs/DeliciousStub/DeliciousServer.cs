// A stand-in for the del.icio.us API, which no longer answers: it serves the three
// calls that mischievousApp makes, with HTTP Basic sign-in, and keeps links in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace DeliciousStub
{
	/// <summary>
	/// Answers /api/posts/all, /api/posts/add and /api/posts/delete for its users.
	/// </summary>
	public class DeliciousServer
	{
		private HttpListener m_listener = new HttpListener();

		/// <summary>
		/// Each user's password, by user name.
		/// </summary>
		private Dictionary<string, string> m_passwords = new Dictionary<string, string>();

		/// <summary>
		/// Each user's links, in the order added: url, description and tags.
		/// </summary>
		private Dictionary<string, List<string[]>> m_links = new Dictionary<string, List<string[]>>();

		/// <summary>
		/// Creates the server.
		/// </summary>
		/// <param name="prefix">The prefix to listen on, such as http://localhost:8080/</param>
		/// <param name="users">The users, each as name:password.</param>
		public DeliciousServer(string prefix, string[] users)
		{
			m_listener.Prefixes.Add(prefix);
			foreach(string user in users)
			{
				string[] np = user.Split(':', 2);
				m_passwords[np[0]] = np[1];
				m_links[np[0]] = new List<string[]>();
			}
		}

		/// <summary>
		/// Starts listening, and answers one request at a time on a thread of its own.
		/// </summary>
		public void Start()
		{
			m_listener.Start();
			new Thread(() =>
			{
				while(m_listener.IsListening)
				{
					try
					{
						Answer(m_listener.GetContext());
					}
					catch(HttpListenerException)
					{
					}
				}
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Stops listening.
		/// </summary>
		public void Stop()
		{
			m_listener.Close();
		}

		/// <summary>
		/// Signs the user in, then answers the request.
		/// </summary>
		private void Answer(HttpListenerContext ctx)
		{
			// HTTP Basic sign-in: "Basic " and the base64 of name:password.
			string auth = ctx.Request.Headers["Authorization"] ?? "Basic ";
			string[] np = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':', 2);
			string password, name = np[0], path = ctx.Request.Url.AbsolutePath, url = ctx.Request.QueryString["url"];
			XElement body = null;

			if(np.Length < 2 || !m_passwords.TryGetValue(name, out password) || password != np[1])
			{
				ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"del.icio.us API\"");
				ctx.Response.StatusCode = 401;
			}
			else if(path == "/api/posts/all")
			{
				body = new XElement("posts", new XAttribute("user", name));
				foreach(string[] link in m_links[name])
					body.Add(new XElement("post", new XAttribute("href", link[0]),
						new XAttribute("description", link[1]), new XAttribute("tag", link[2])));
			}
			else if(path == "/api/posts/add" && string.IsNullOrEmpty(url))
			{
				ctx.Response.StatusCode = 400;
			}
			else if(path == "/api/posts/add")
			{
				m_links[name].RemoveAll(link => link[0] == url);
				m_links[name].Add(new string[] { url,
					ctx.Request.QueryString["description"] ?? "", ctx.Request.QueryString["tags"] ?? "" });
				body = new XElement("result", new XAttribute("code", "done"));
			}
			else if(path == "/api/posts/delete")
			{
				m_links[name].RemoveAll(link => link[0] == url);
				body = new XElement("result", new XAttribute("code", "done"));
			}
			else
			{
				ctx.Response.StatusCode = 404;
			}

			if(body != null)
			{
				byte[] data = Encoding.UTF8.GetBytes(body.ToString());
				ctx.Response.ContentType = "text/xml; charset=utf-8";
				ctx.Response.OutputStream.Write(data, 0, data.Length);
			}
			ctx.Response.Close();
		}

		/// <summary>
		/// Serves until stopped: DeliciousStub PREFIX NAME:PASSWORD...
		/// </summary>
		static void Main(string[] args)
		{
			new DeliciousServer(args[0], args[1..]).Start();
			Console.WriteLine("del.icio.us stand-in listening on " + args[0] + " (Ctrl+C stops it)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
