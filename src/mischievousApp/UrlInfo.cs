namespace mischievousApp
{
	/// <summary>
	/// This structure represents any url, and stores information
	/// about it.
	/// </summary>
	class UrlInfo
	{
		/// <summary>
		/// The url.
		/// </summary>
		public string m_Url;

		public string m_Description;

		public string m_Tag;

		/// <summary>
		/// GetTop and GetNext set this true for entries read from the server.
		/// </summary>
		public bool m_Synced;
	}
}
