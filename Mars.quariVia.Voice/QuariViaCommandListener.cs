/*
 * Lazily created singleton that gives a fixed phrase list to a System.Speech recognizer and maps
 * each recognized phrase to one of three events. Continuous recognition starts or stops whenever
 * the VoiceCommandsEnabled setting changes. The constructor builds the phrase table before the
 * grammar because the grammar is made from its keys, then subscribes to setting changes and
 * applies the current value once. Each result is checked against the setting again, so a phrase
 * that arrives after disabling but before the engine has stopped raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Speech.Recognition;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Voice.Properties;

namespace Mars.quariVia.Voice
{
	/// <summary>
	/// Listens to the voice commands of quariVia while they are enabled and raises an event for each command heard.
	/// </summary>
	public class QuariViaCommandListener
	{
		/// <summary>
		/// Lazy's default mode is thread-safe, so the private constructor runs once even if
		/// Instance is first read from two threads.
		/// </summary>
		private static readonly Lazy<QuariViaCommandListener> instance =
			new Lazy<QuariViaCommandListener>(() => new QuariViaCommandListener());

		private readonly SpeechRecognitionEngine engine;
		/// <summary>
		/// Each value returns the event's delegate as it is when the phrase is heard; a delegate
		/// read here, before anyone subscribed, would stay null. Two phrases lead to each event.
		/// </summary>
		private readonly Dictionary<string, Func<EventHandler<EventArgs<string>>>> commands;
		private bool listening;

		#region Static

		public static QuariViaCommandListener Instance
		{
			get { return instance.Value; }
		}

		/// <summary>
		/// Whether a speech recognizer is installed; phrases are heard only while voice commands are enabled in the settings.
		/// </summary>
		public static bool SpeechRecognitionAvailable
		{
			// Queries the installed recognizers again on every read rather than caching the
			// answer.
			get { return RecognizerInstalled(); }
		}

		private static bool RecognizerInstalled()
		{
			try
			{
				return SpeechRecognitionEngine.InstalledRecognizers().Count > 0;
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Speech recognition is not available: {0}", ex.Message);
				return false;
			}
		}

		#endregion

		#region Events

		public event EventHandler<EventArgs<string>> CaptureToTwain;

		public event EventHandler<EventArgs<string>> CaptureToFile;

		public event EventHandler<EventArgs<string>> UpdateAeAf;

		#endregion

		private QuariViaCommandListener()
		{
			// Case-insensitive keys let e.Result.Text match its phrase even if the recognizer
			// returns it in other casing.
			commands = new Dictionary<string, Func<EventHandler<EventArgs<string>>>>(StringComparer.OrdinalIgnoreCase)
			{
				{ "capture to TWAIN", () => CaptureToTwain },
				{ "capture TWAIN", () => CaptureToTwain },
				{ "capture to file", () => CaptureToFile },
				{ "capture file", () => CaptureToFile },
				{ "update focus", () => UpdateAeAf },
				{ "update exposure", () => UpdateAeAf }
			};

			engine = new SpeechRecognitionEngine();
			engine.LoadGrammar(new Grammar(new GrammarBuilder(new Choices(new List<string>(commands.Keys).ToArray()))));
			engine.SpeechRecognized += OnSpeechRecognized;

			Settings.Default.PropertyChanged += OnSettingChanged;
			UpdateListening();
		}

		private void OnSettingChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "VoiceCommandsEnabled") UpdateListening();
		}

		private void UpdateListening()
		{
			bool enabled = Settings.Default.VoiceCommandsEnabled;
			// listening records the last state that was applied successfully, so a repeated change
			// to the same value does nothing, and a failed start or stop leaves it unchanged.
			if (enabled == listening) return;

			try
			{
				if (enabled)
				{
					engine.SetInputToDefaultAudioDevice();
					// Multiple keeps recognizing phrase after phrase until RecognizeAsyncStop;
					// Single would stop after the first result.
					engine.RecognizeAsync(RecognizeMode.Multiple);
				}
				else
				{
					engine.RecognizeAsyncStop();
				}
				listening = enabled;
				Log.InfoFormat("Voice commands: listening={0}", listening);
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Voice commands: cannot {0} listening: {1}", enabled ? "start" : "stop", ex.Message);
			}
		}

		private void OnSpeechRecognized(object sender, SpeechRecognizedEventArgs e)
		{
			Func<EventHandler<EventArgs<string>>> command;
			if (!Settings.Default.VoiceCommandsEnabled || !commands.TryGetValue(e.Result.Text, out command)) return;

			Log.InfoFormat("Voice command recognized: {0}", e.Result.Text);
			// The delegate is copied to a local before the null test, so an unsubscribe between
			// the test and the call cannot leave it null.
			var handler = command();
			if (handler != null) handler(this, new EventArgs<string> { Data = e.Result.Text });
		}
	}
}
