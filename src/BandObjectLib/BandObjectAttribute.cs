using System;

namespace BandObjectLib
{
	/// <summary>
	/// Attribute describing a Band object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class), 
	System.Runtime.InteropServices.ComVisible(false)]
	public class BandObjectAttribute : Attribute
	{
		/// <summary>
		/// Band object style.
		/// </summary>
		public BandObjectStyle	Style;

		/// <summary>
		/// Band object name - as it appears in Internet Explorer's menus.
		/// </summary>
		public string			Name;

		/// <summary>
		/// Describes the Band object in one line of text. 
		/// </summary>
		public string			HelpText;

		/// <summary>
		/// Default constructor for the BandObject attribute.
		/// </summary>
		public BandObjectAttribute() : base() {}

		/// <summary>
		/// One-line constructor for the BandObject attribute.
		/// </summary>
		/// <param name="name">The Band object's name.</param>
		/// <param name="style">The Band object's style.</param>
		public BandObjectAttribute(string name, BandObjectStyle style)
		{
			// HelpText is not set here; it stays null unless given as a named argument alongside
			// these two, for example HelpText = "..." in the attribute usage.
			this.Name = name;
			this.Style = style;
		}
	}
}
