// Stand-in for the Windows speech API (System.Speech.Recognition) written for quariVia: Mono has no speech API,
// so this recognizer hears nothing from the microphone; it recognizes only phrases handed to it as text (EmulateRecognize).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace System.Speech.Recognition
{
	/// <summary>
	/// How long a recognizer listens: for one phrase or until stopped.
	/// </summary>
	public enum RecognizeMode
	{
		Single,
		Multiple
	}

	/// <summary>
	/// A set of alternative phrases.
	/// </summary>
	public class Choices
	{
		internal readonly List<string> Phrases = new List<string>();

		public Choices(params string[] phrases)
		{
			Phrases.AddRange(phrases);
		}
	}

	/// <summary>
	/// Builds a grammar from choices.
	/// </summary>
	public class GrammarBuilder
	{
		internal readonly List<string> Phrases = new List<string>();

		public GrammarBuilder(Choices alternateChoices)
		{
			Phrases.AddRange(alternateChoices.Phrases);
		}
	}

	/// <summary>
	/// The phrases a recognizer accepts.
	/// </summary>
	public class Grammar
	{
		internal readonly List<string> Phrases;

		public Grammar(GrammarBuilder builder)
		{
			Phrases = new List<string>(builder.Phrases);
		}
	}

	/// <summary>
	/// An installed recognizer.
	/// </summary>
	public class RecognizerInfo
	{
		internal RecognizerInfo(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// A recognized phrase.
	/// </summary>
	public class RecognitionResult
	{
		internal RecognitionResult(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}

	/// <summary>
	/// Data of the SpeechRecognized event.
	/// </summary>
	public class SpeechRecognizedEventArgs : EventArgs
	{
		internal SpeechRecognizedEventArgs(RecognitionResult result)
		{
			Result = result;
		}

		public RecognitionResult Result { get; private set; }
	}

	/// <summary>
	/// Recognizes the phrases of its loaded grammars; in this stand-in only phrases handed to EmulateRecognize.
	/// </summary>
	public class SpeechRecognitionEngine
	{
		private readonly List<Grammar> grammars = new List<Grammar>();

		public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

		public static ReadOnlyCollection<RecognizerInfo> InstalledRecognizers()
		{
			return new List<RecognizerInfo> { new RecognizerInfo("Text recognizer (stand-in)") }.AsReadOnly();
		}

		public void LoadGrammar(Grammar grammar)
		{
			grammars.Add(grammar);
		}

		/// <summary>
		/// The stand-in has no audio input; listening hears nothing.
		/// </summary>
		public void SetInputToDefaultAudioDevice()
		{
		}

		public void RecognizeAsync(RecognizeMode mode)
		{
		}

		public void RecognizeAsyncStop()
		{
		}

		/// <summary>
		/// Recognizes the text as if it were spoken: raises SpeechRecognized when it is a phrase of a loaded grammar.
		/// </summary>
		public RecognitionResult EmulateRecognize(string inputText)
		{
			var phrase = grammars.SelectMany(g => g.Phrases)
				.FirstOrDefault(p => string.Equals(p, inputText.Trim(), StringComparison.OrdinalIgnoreCase));
			if (phrase == null) return null;

			var result = new RecognitionResult(phrase);
			var handler = SpeechRecognized;
			if (handler != null) handler(this, new SpeechRecognizedEventArgs(result));
			return result;
		}
	}
}
