/*
 * Shows a busy form inside a parent control on the given scheduler and returns a handle whose
 * Dispose schedules its closing. The form is either a ProgressForm created with a message or a
 * form the caller supplies. A supplied form is only hidden on close, while a created one is
 * disposed. SetParent must be called before Show, because the indicator positions and hooks itself
 * on the parent.
 */
using System;
using System.Reactive.Concurrency;
using System.Windows.Forms;
using Mars.Common.Tools;
using Mars.quariVia.Core.Controls;

namespace Mars.quariVia.Core.Services
{
	internal class BusyIndicatorService : IBusyIndicatorService
	{
		private readonly IScheduler scheduler;
		private Control parent;

		public BusyIndicatorService(IScheduler scheduler)
		{
			this.scheduler = scheduler;
		}

		public void SetParent(Control parent)
		{
			parent.NotNull("parent");
			this.parent = parent;
		}

		public IDisposable Show(string message)
		{
			var indicator = new BusyIndicator<ProgressForm>(parent, message);
			return ShowForm(indicator);
		}

		public IDisposable Show(Form form)
		{
			var indicator = new BusyIndicator<Form>(parent, form);
			return ShowForm(indicator);
		}

		private IDisposable ShowForm<T>(BusyIndicator<T> indicator) where T : Form, new()
		{
			// DoEvents is queued after Show so that pending window messages, such as the form's
			// first paint, are processed.
			scheduler.Schedule(indicator.Show);
			scheduler.Schedule(Application.DoEvents);

			// Close is also scheduled rather than called, so it runs on the same scheduler as
			// Show.
			return new Disposable(() => scheduler.Schedule(indicator.Close));
		}

		private class BusyIndicator<TForm> where TForm : Form, new()
		{
			private readonly Control parent;
			private readonly string message;
			private TForm form;
			private readonly bool formIsExternallyOwned;

			public BusyIndicator(Control parent, string message)
			{
				this.parent = parent;
				this.message = message;
			}

			public BusyIndicator(Control parent, TForm form)
			{
				this.parent = parent;
				this.form = form;
				formIsExternallyOwned = true;
			}

			public void Show()
			{
				if (form == null)
					form = new TForm();
				form.Parent = parent;
				if (!formIsExternallyOwned)
					form.Text = message;
				form.TabStop = false;
				form.BringToFront();
				form.Show();
				// Centred once now and again on every parent resize; Close removes the handler.
				CenterForm(null, null);
				parent.SizeChanged += CenterForm;
			}

			public void Close()
			{
				parent.SizeChanged -= CenterForm;
				// With a created form that was never shown, Close only unhooks the handler and
				// returns.
				if (form == null)
					return;
				if (formIsExternallyOwned)
					form.Hide();
				else
				{
					form.Dispose();
					form = null;
				}
				Application.DoEvents();
			}

			private void CenterForm(object sender, EventArgs e)
			{
				// A 800x600 parent with a 300x100 form puts the form at (250, 250).
				form.Location =
					new System.Drawing.Point((parent.Width - form.Width) / 2, (parent.Height - form.Height) / 2);
			}
		}
	}
}
