using System;

namespace BandObjectLib
{
	/// <summary>
	/// The kinds of band that Explorer windows show; one band can be of several kinds.
	/// </summary>
	[Flags]
	public enum BandObjectStyle
	{
		/// <summary>
		/// A vertical Explorer bar.
		/// </summary>
		VerticalExplorerBar = 1,

		/// <summary>
		/// A horizontal Explorer bar.
		/// </summary>
		HorizontalExplorerBar = 2,

		/// <summary>
		/// An Internet Explorer toolbar.
		/// </summary>
		InternetExplorerToolbar = 4,

		/// <summary>
		/// A taskbar desk band.
		/// </summary>
		TaskbarDeskBand = 8
	}
}
