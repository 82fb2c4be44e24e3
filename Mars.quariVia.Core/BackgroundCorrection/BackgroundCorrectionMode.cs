namespace BackgroundCorrection
{
	/// <summary>
	/// How the backdrop of a portrait is corrected.
	/// </summary>
	public enum BackgroundCorrectionMode
	{
		/// <summary>Automatic levels normalisation on the backdrop.</summary>
		Auto,
		/// <summary>Normalisation and white balance with the gains of a <see cref="CorrectionPreset"/>.</summary>
		ByPreset
	}
}
