using System;

namespace BandObjectLib
{
	/// <summary>
	/// Interface IDs used by Explorer band objects.
	/// </summary>
	internal abstract class ExplorerGUIDs
	{
		/// <summary>
		/// IID_IUnknown - The IUnknown interface.
		/// </summary>
		public static readonly Guid		IID_IUnknown		= new Guid("{00000000-0000-0000-C000-000000000046}");

		/// <summary>
		/// IID_IWebBrowserApp
		/// </summary>
		public static readonly Guid		IID_IWebBrowserApp	= new Guid("{0002DF05-0000-0000-C000-000000000046}");


		/// <summary>
		/// The class holds only static Guids, so no instance is ever needed.
		/// </summary>
		protected ExplorerGUIDs() {}
	}
}
