namespace Mars.quariVia.Core.Protection
{
	/// <summary>
	/// The texts of the licence check.
	/// </summary>
	public static class TxtRes
	{
		public static string DemoMode
		{
			get { return "Demo mode"; }
		}

		/// <summary>
		/// Drawn on the images of a copy in demo mode; {0} is the product name.
		/// </summary>
		public static string DemoText
		{
			// Used as a format string: a literal brace added to this text must be doubled, or
			// formatting throws.
			get { return "{0} DEMO"; }
		}

		public static string NotActivated
		{
			get { return "This copy is not activated."; }
		}

		public static string SerialNumber
		{
			get { return "Serial number:"; }
		}
	}
}
