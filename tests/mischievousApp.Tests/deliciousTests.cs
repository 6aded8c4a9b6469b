using System;
using System.Net;
using System.Net.Sockets;
using DeliciousStub;
using Xunit;

namespace mischievousApp.Tests
{
	/// <summary>
	/// Drives delicious as the start does, against the stand-in on a free loopback port.
	/// </summary>
	public class deliciousTests : IDisposable
	{
		private DeliciousServer m_server;

		public deliciousTests()
		{
			// Binding port 0 lets the system pick an unused port, and stopping the listener at
			// once frees that port for the HttpListener.
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string prefix = "http://127.0.0.1:" + ((IPEndPoint) free.LocalEndpoint).Port + "/";
			free.Stop();

			m_server = new DeliciousServer(prefix, new string[] { "alice:secret" });
			m_server.Start();
			Environment.SetEnvironmentVariable("DELICIOUS_URL", prefix);
		}

		public void Dispose()
		{
			m_server.Stop();
		}

		/// <summary>
		/// Creates delicious and signs in as alice, as the start does.
		/// </summary>
		private static delicious SignIn(string password)
		{
			delicious del = new delicious();
			del.SetCredentials("alice", password);
			return del;
		}

		[Fact]
		public void SignInTakesTheRightPasswordAndRefusesAWrongOne()
		{
			Assert.True(SignIn("secret").GetAll());
			WebException e = Assert.Throws<WebException>(() => SignIn("wrong").GetAll());
			Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse) e.Response).StatusCode);
			// next, which loads the links first, shows the refusal too
			Assert.Throws<WebException>(() => SignIn("wrong").GetNext());
		}

		[Fact]
		public void BrowsesFromTheTopToNullPastTheLast()
		{
			delicious del = SignIn("secret");
			del.AddUrl("http://a.example/", "A", "a");
			del.AddUrl("http://b.example/", "B", "b");

			Assert.Equal("http://a.example/", del.GetTop().m_Url);
			Assert.Equal("http://b.example/", del.GetNext().m_Url);
			// Past the last link GetNext keeps returning null and does not wrap back to the top.
			Assert.Null(del.GetNext());
			Assert.Null(del.GetNext());
		}

		[Fact]
		public void AddsALinkWithItsDescriptionAndTags()
		{
			delicious del = SignIn("secret");
			// The ampersands and quotes check that the query string and the XML answer bring these
			// characters back unchanged.
			del.AddUrl("http://a.example/?q=1&r=2", "A & \"co\"", "news tech");

			UrlInfo li = del.GetTop();
			Assert.Equal("http://a.example/?q=1&r=2", li.m_Url);
			Assert.Equal("A & \"co\"", li.m_Description);
			Assert.Equal("news tech", li.m_Tag);
		}

		[Fact]
		public void DeletesTheCurrentLinkOnTheServerAndInTheList()
		{
			delicious del = SignIn("secret");
			del.AddUrl("http://a.example/", "A", "a");
			del.AddUrl("http://b.example/", "B", "b");
			del.AddUrl("http://c.example/", "C", "c");

			// Deleting by URL string also drops a from the local list, so next moves on to b, and
			// the reload shows that the server lost a too.
			del.Delete(del.GetTop().m_Url);
			Assert.Equal("http://b.example/", del.GetNext().m_Url);
			del.GetAll();
			Assert.Equal("http://b.example/", del.GetTop().m_Url);
		}

		[Fact]
		public void DeletesALinkByItsUrlOnTheServerOnly()
		{
			delicious del = SignIn("secret");
			del.AddUrl("http://a.example/", "A", "a");
			del.AddUrl("http://b.example/", "B", "b");

			UrlInfo a = del.GetTop();
			del.Delete(a);
			// Deleting a UrlInfo leaves the local list as it was, so a stays on top until GetAll
			// reloads from the server.
			Assert.Equal(a.m_Url, del.GetTop().m_Url);
			del.GetAll();
			Assert.Equal("http://b.example/", del.GetTop().m_Url);
			Assert.Null(del.GetNext());
		}
	}
}
