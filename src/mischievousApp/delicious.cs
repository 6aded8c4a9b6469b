using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Data;
using System.Web;

namespace mischievousApp
{
	/// <summary>
	/// Implements a way of utilizing the functions offered by the "Del.icio.us API".
	/// Check : http://del.icio.us
	/// </summary>
	class delicious
	{
		private WebClient m_webClient;
		/// <summary>
		/// Basic credentials are registered for the base address only; SetCredentials must run
		/// before any request that needs them.
		/// </summary>
		private CredentialCache m_credCache;

		/// <summary>
		/// This integer tells us which link we are visiting, 
		/// as you go through the links.
		/// </summary>
		int		m_iterCount = 0;

		/// <summary>
		/// This contains the dataset of all the requests for urls you make to 
		/// Delicious'
		/// </summary>
		DataSet		m_ds = null;

		/// <summary>
		/// Creates the webclient.
		/// </summary>
		public delicious()
		{
			// Create an instance of WebClient
			m_webClient = new WebClient();   
			
			// Set the base url for all web requests.
			// This allows us to call addurl instead of http://..../addaurl.
			m_webClient.BaseAddress = Environment.GetEnvironmentVariable("DELICIOUS_URL") ?? "https://del.icio.us/";
		} //end delicious

		/// <summary>
		/// Sets the credentials for GET and POST requests to del.icio.us
		/// </summary>
		/// <param name="userName">Your username.</param>
		/// <param name="password">Your password.</param>
		public void SetCredentials(string userName, string password)
		{
			// Instantiate the network credential
			NetworkCredential nwCred = new NetworkCredential(userName, password);

			// Instantiate a credential cache              
			m_credCache = new CredentialCache();
			// Add the system defined credential - Basic in this case to
			// the credential cache for the base url of all web requests
			m_credCache.Add(new Uri(m_webClient.BaseAddress), "Basic", nwCred);

			// POST/GET with credentials defined in the network credential
			m_webClient.Credentials = m_credCache; 
		}

		/// <summary>
		/// Loads all your urls.
		/// </summary>
		public void Initialize()
		{
			// Loads the dataset from the server; GetTop and GetNext call this only while m_ds is
			// null.
			GetAll();
		}

		/// <summary>
		/// Gets all your urls and puts them in a dataset.
		/// </summary>
		/// <returns>Yays or nay.</returns>
		public bool GetAll()
		{
			using Stream recStream = m_webClient.OpenRead("/api/posts/all");

			// Instantiate XmlTextReader pointing to the stream
			XmlTextReader recReader = new XmlTextReader(recStream);

			// The old dataset is released before a fresh one replaces it; the position is reset
			// below to match.
			if( m_ds != null)
				m_ds.Dispose();

			// Initialize Dataset
			m_ds = new DataSet();
			// Normalize and load XML document 
			m_ds.ReadXml(recReader, XmlReadMode.InferSchema);

			// Start again from the first link.
			m_iterCount = 0;
			// Only true is returned; a failed request or unreadable XML throws instead.
			return true;
		}

		/// <summary>
		/// This gets the top link.
		/// It tells us what it is, what it's good for and what its 
		/// description consist of.
		/// </summary>
		/// <returns>The url at the top.</returns>
		public UrlInfo GetTop()
		{
			if( m_ds == null)
				Initialize();

			// Always restarts at row 0, so the next GetNext returns row 1.
			m_iterCount = 0;

			// gets the first link and puts in row of the
			// table of rows that are in TABLE post .
			DataRow dr = m_ds.Tables["post"].Rows[m_iterCount];

			// Sort all the urls to what they are, where they are
			// and for what they are applicable.
			UrlInfo li = new UrlInfo();
			// A row without this attribute holds DBNull, and the string cast then throws
			// InvalidCastException.
			li.m_Url = (string) dr["href"];
			li.m_Description = (string) dr["description"];
			li.m_Tag = (string) dr["tag"];
			li.m_Synced = true;

			return li;
		}
		
		/// <summary>
		/// Gets the next link after the current one,
		/// or null when there are no more links.
		/// </summary>
		/// <returns></returns>
		public UrlInfo GetNext()
		{
			// Stays null when the next row cannot be read.
			UrlInfo li = null;

			try
			{
				if( m_ds == null)
					Initialize();
		
				// Are we at the end?
				if(m_iterCount == m_ds.Tables["post"].Rows.Count)
				{
					return null;
				}

				// Pre-increment reads the row after the current one; past the last row this throws
				// IndexOutOfRangeException.
				DataRow dr = m_ds.Tables["post"].Rows[++m_iterCount];

				li = new UrlInfo();
				li.m_Url = (string) dr["href"];
				li.m_Description = (string) dr["description"];
				li.m_Tag = (string) dr["tag"];
				li.m_Synced = true;
			}
			catch(IndexOutOfRangeException)
			{
				// Undo the increment, leaving the position on the last row and returning null.
				m_iterCount--;
			}

			// Keeps the position no greater than the row count, whichever path ran above.
			if( m_iterCount > m_ds.Tables["post"].Rows.Count )
			{
				m_iterCount = m_ds.Tables["post"].Rows.Count;
			}
			
			return li;
		} //end GetNext


		/// <summary>
		/// Gets the 50 most recent urls into the dataset.
		/// </summary>
		/// <param name="tag">The tag to filter by. Not used if null or empty.</param>
		private void GetRecent(string tag)
		{
			// Build URl with parameters
			string u = "/api/posts/recent?count=50";
			if(tag != null && tag.Length > 0)
			{
				// Encoding keeps spaces, ampersands and other reserved characters in the tag from
				// splitting the query.
				u += "&tag="+HttpUtility.UrlEncode(tag);
			}
				
			// Open Stream and begin processing the XmlTextReader sent.
			using Stream recStream = m_webClient.OpenRead(u);

			// Instantiate XmlTextReader pointing to the stream
			XmlTextReader recReader = new XmlTextReader(recStream);

			// Unlike GetAll, m_iterCount is not reset here.
			if( m_ds != null)
				m_ds.Dispose();

			// Initialize Dataset
			m_ds = new DataSet();
			// Normalize and load XML document 
			m_ds.ReadXml(recReader, XmlReadMode.Fragment);
		}


		/// <summary>
		/// Delete a url.
		/// 
		/// NOTE : Incorrect URl's won't be deleted. 
		/// Your url has to look exactly like the
		/// one in the delicious.com server. 
		/// </summary>
		/// <param name="url">The url you want to delete.</param>
		public void Delete(string url)
		{
			// Post request to delete url
			byte[] rsp = m_webClient.DownloadData("/api/posts/delete?url="
				+ HttpUtility.UrlEncode(url));

			// Ensure deletion from the local dataset as well, when it is the current link.
			// Step back, so that the next link is the one that followed.
			if(m_iterCount>=0 && (string) m_ds.Tables["post"].Rows[m_iterCount]["href"] == url)
				m_ds.Tables["post"].Rows.RemoveAt(m_iterCount--);
		}

		/// <summary>
		/// Deletes the given url on the server only.
		/// </summary>
		/// <param name="u">The url you want to delete.</param>
		public void Delete(UrlInfo u)
		{ 
			// Post request to delete url
			byte[] rsp = m_webClient.DownloadData("/api/posts/delete?url="
				+ HttpUtility.UrlEncode(u.m_Url));
		}
	

		/// <summary>
		/// Adds an url to your own private del.icio.us data.
		/// </summary>
		/// <param name="url">The requested url.</param>
		/// <param name="desc">The description.</param>
		/// <param name="tag">The tags.</param>
		public void AddUrl(string url, string desc, string tag)
		{
			// Post request
			byte[] rsp = m_webClient.DownloadData("/api/posts/add?url="
				+ HttpUtility.UrlEncode(url) + 
				"&description=" + HttpUtility.UrlEncode(desc) + 
				"&tags="+HttpUtility.UrlEncode(tag));
		}

	} //end class delicious
}// end namespace mischievousApp
