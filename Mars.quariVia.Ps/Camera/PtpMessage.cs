namespace Mars.quariVia.Ps.Camera
{
	/// <summary>
	/// PTP action types as the camera models pass them to CamBase.PtpAction.
	/// </summary>
	public static class PtpMessage
	{
		/// <summary>An action without a data phase (PtpActionType.NODATA), used to set a device parameter.</summary>
		public const int GetDevParam = 2;
	}
}
