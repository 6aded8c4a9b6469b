using System;
using BandObjectLib;

namespace BandObjectExample
{
	/// <summary>
	/// A band that shows both as an Internet Explorer toolbar and as a taskbar desk band.
	/// </summary>
	[BandObject("Bookmarks Band", BandObjectStyle.InternetExplorerToolbar | BandObjectStyle.TaskbarDeskBand,
		HelpText = "Shows your del.icio.us links.")]
	class BookmarksBand
	{
	}

	/// <summary>
	/// Reads the band's attribute back, as a host's registration would.
	/// </summary>
	class Program
	{
		static void Main()
		{
			BandObjectAttribute attr = (BandObjectAttribute) Attribute.GetCustomAttribute(
				typeof(BookmarksBand), typeof(BandObjectAttribute));

			Console.WriteLine("Name: " + attr.Name);
			Console.WriteLine("Style: " + attr.Style);
			Console.WriteLine("Help text: " + attr.HelpText);
		}
	}
}
