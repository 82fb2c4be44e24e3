// Stand-in for the Windows speech API (System.Speech.Synthesis) written for quariVia: Mono has no speech API,
// so this synthesizer speaks nothing.
namespace System.Speech.Synthesis
{
	/// <summary>
	/// Speaks text; this stand-in speaks nothing and returns at once.
	/// </summary>
	public class SpeechSynthesizer
	{
		/// <summary>
		/// Unlike System.Speech, whose Speak returns only after the text is spoken.
		/// </summary>
		public void Speak(string textToSpeak)
		{
		}
	}
}
