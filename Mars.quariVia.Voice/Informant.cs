using System;
using System.Diagnostics;
using System.Speech.Synthesis;
using System.Threading;
using Mars.Common.Logging;
using Mars.Common.Tools;
using Mars.quariVia.Voice.Properties;

namespace Mars.quariVia.Voice
{
	/// <summary>
	/// Counts the seconds down before shooting, speaking each number aloud.
	/// </summary>
	public class Informant
	{
		private static readonly Lazy<Informant> instance = new Lazy<Informant>(() => new Informant());
		private static readonly Lazy<SpeechSynthesizer> synthesizer = new Lazy<SpeechSynthesizer>(CreateSynthesizer);

		private readonly ManualResetEvent stopped = new ManualResetEvent(false);

		#region Static

		public static Informant Instance
		{
			get { return instance.Value; }
		}

		/// <summary>
		/// Whether a speech synthesizer exists.
		/// </summary>
		public static bool Available
		{
			get { return synthesizer.Value != null; }
		}

		/// <summary>
		/// Whether the countdown before shooting is enabled in the settings.
		/// </summary>
		public static bool Enabled
		{
			get { return Settings.Default.InformantEnabled; }
		}

		private static SpeechSynthesizer CreateSynthesizer()
		{
			try
			{
				return new SpeechSynthesizer();
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("Speech synthesis is not available: {0}", ex.Message);
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Raised with the seconds left each second of the countdown, and with 0 when it ends or is reset.
		/// </summary>
		public event EventHandler<EventArgs<int>> Tick;

		private Informant()
		{
		}

		/// <summary>
		/// Counts down the seconds of the settings, speaking each one; returns when the countdown ends or is reset.
		/// </summary>
		public void Execute()
		{
			stopped.Reset();
			for (int seconds = Settings.Default.InformantSeconds; seconds > 0; seconds--)
			{
				var watch = Stopwatch.StartNew();
				OnTick(seconds);
				synthesizer.Value.Speak(seconds.ToString());
				int rest = Math.Max(0, 1000 - (int)watch.ElapsedMilliseconds);
				if (stopped.WaitOne(rest)) break;
			}
			OnTick(0);
		}

		/// <summary>
		/// Stops a running countdown.
		/// </summary>
		public void Reset()
		{
			stopped.Set();
		}

		private void OnTick(int seconds)
		{
			var handler = Tick;
			if (handler != null) handler(this, new EventArgs<int> { Data = seconds });
		}
	}
}
