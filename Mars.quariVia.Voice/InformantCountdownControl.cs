using System;
using System.Drawing;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows.Forms;
using Mars.Common.Tools;

namespace Mars.quariVia.Voice
{
	/// <summary>
	/// Shows the seconds left of the shooting countdown in large digits.
	/// </summary>
	public class InformantCountdownControl : UserControl
	{
		private readonly Label lblSeconds;
		private IDisposable subscription;

		/// <summary>
		/// Initializes a new instance of the <see cref="InformantCountdownControl"/> class.
		/// </summary>
		public InformantCountdownControl()
		{
			this.lblSeconds = new Label();
			this.lblSeconds.Dock = DockStyle.Fill;
			this.lblSeconds.Font = new Font(FontFamily.GenericSansSerif, 48F, FontStyle.Bold);
			this.lblSeconds.ForeColor = Color.White;
			this.lblSeconds.TextAlign = ContentAlignment.MiddleCenter;
			this.BackColor = Color.Black;
			this.Margin = new Padding(10);
			this.Size = new Size(120, 100);
			this.Controls.Add(this.lblSeconds);
		}

		/// <summary>
		/// Shows the ticks of the <see cref="Informant"/> from now on, on the scheduler's thread.
		/// </summary>
		public void Initialize(IScheduler scheduler)
		{
			this.subscription = Observable.FromEventPattern<EventArgs<int>>(
					h => Informant.Instance.Tick += h, h => Informant.Instance.Tick -= h)
				.ObserveOn(scheduler)
				.Subscribe(e => ShowSeconds(e.EventArgs.Data));
		}

		private void ShowSeconds(int seconds)
		{
			this.lblSeconds.Text = seconds > 0 ? seconds.ToString() : string.Empty;
			if (seconds == 0) Hide();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.subscription != null) this.subscription.Dispose();
			base.Dispose(disposing);
		}
	}
}
