namespace Mars.quariVia.Core.Protection
{
	/// <summary>
	/// The result of the licence check: the program's code and whether the copy runs in demo mode.
	/// </summary>
	public static class ProtectionStatus
	{
		/// <summary>
		/// Starts true, so the copy counts as in demo mode until a check confirms it.
		/// </summary>
		private static bool demoMode = true;

		public static byte AppCode { get; set; }

		public static bool DemoMode
		{
			get { return demoMode; }
			set { demoMode = value; }
		}
	}
}
