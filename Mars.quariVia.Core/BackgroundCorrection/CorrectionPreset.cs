using System.Collections;
using System.Linq;

namespace BackgroundCorrection
{
	/// <summary>
	/// The gains that make a common photo backdrop look right.
	/// </summary>
	public class CorrectionPreset
	{
		/// <summary>
		/// Gains are red, green, blue relative to the mean. "Blue" lowers red to 0.84 and raises
		/// blue to 1.12. A normalization gain of 0.85 puts the backdrop mean at about 217.
		/// </summary>
		static readonly CorrectionPreset[] presets =
			{
				// pushed slightly past white, so an unevenly lit backdrop is clipped to plain white
				new CorrectionPreset("White", 1.05, new[] { 1.0, 1.0, 1.0 }),
				new CorrectionPreset("Light gray", 0.85, new[] { 1.0, 1.0, 1.0 }),
				new CorrectionPreset("Blue", 0.85, new[] { 0.84, 1.05, 1.12 })
			};

		CorrectionPreset(string name, double normalizationGain, double[] whitebalanceGain)
		{
			Name = name;
			NormalizationGain = normalizationGain;
			// The array is stored as given, so a caller changing it changes the preset.
			WhitebalanceGain = whitebalanceGain;
		}

		public static IEnumerable Presets
		{
			get { return presets; }
		}

		/// <summary>
		/// Returns the preset of the name, or null when there is none.
		/// </summary>
		public static CorrectionPreset FindByName(string name)
		{
			// The match is exact and case-sensitive; a null or unknown name gives null.
			return presets.FirstOrDefault(preset => preset.Name == name);
		}

		public string Name { get; private set; }

		/// <summary>
		/// Level of the backdrop as a fraction of white, for <see cref="BackgroundCorrector.NormalizeBySidesAvg"/>.
		/// </summary>
		public double NormalizationGain { get; private set; }

		/// <summary>
		/// Red, green and blue of the backdrop relative to its mean level, for <see cref="BackgroundCorrector.Whitebalance"/>.
		/// </summary>
		public double[] WhitebalanceGain { get; private set; }

		/// <summary>
		/// A list of presets shows their names.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
