using Mars.Common.Profiles;

namespace Mars.quariVia.Voice
{
	/// <summary>
	/// Keeps the voice settings in the module "Voice".
	/// </summary>
	public class VoiceSettingsProvider : CoreSettingsProvider
	{
		public VoiceSettingsProvider() : base("Voice")
		{
		}
	}
}
