/*
 * Shows modal message boxes and input dialogs on the UI scheduler and blocks the caller until the
 * user closes them. Each method schedules its dialog with Observable.Start on the scheduler and
 * then takes First(), which waits for the single result. The dialog-style methods turn the button
 * pressed into a bool.
 */
using System;
using System.Windows.Forms;
using Mars.Common.Concurrency;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.Services;
using Mars.quariVia.Core.Controls;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Mars.quariVia.Core.Services
{
  public class MessagingService : IMessagingService
  {
    /// <summary>
    /// Lazy, so the scheduler is resolved only when the first dialog is shown, not at construction.
    /// </summary>
    private readonly Lazy<IScheduler> uiScheduler;

    public MessagingService(Lazy<IScheduler> uiScheduler)
    {
      this.uiScheduler = uiScheduler;
    }

    public void Info(string message)
    {
      Observable
        .Start(() => MessageBox.Show(message, Resources.Common_Info, MessageBoxButtons.OK, MessageBoxIcon.Asterisk),
          uiScheduler.Value)
        .First();
    }

    public void Error(string message)
    {
      Observable
          .Start(() => MessageBox.Show(message, Resources.Common_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand),
            uiScheduler.Value)
          .First();
    }

    public void Warn(string message)
    {
      Observable
        .Start(() => MessageBox.Show(message, Resources.Common_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation),
          uiScheduler.Value)
        .First();
    }

    public void Exclamation(string message)
    {
      Observable
          .Start(() => MessageBox.Show(message, Resources.Common_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation),
            uiScheduler.Value)
          .First();
    }

    /// <summary>
    /// Returns true only for Yes.
    /// </summary>
    public bool QuestionDialog(string message)
    {
      return Observable
        .Start(() => MessageBox.Show(message, Resources.Common_Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question),
          uiScheduler.Value)
        .Select(result => result == DialogResult.Yes)
        .First();
    }

    /// <summary>
    /// OK gives true; Cancel or closing the box gives false.
    /// </summary>
    public bool ErrorDialog(string message)
    {
      return Observable
          .Start(() => MessageBox.Show(message, Resources.Common_Error, MessageBoxButtons.OKCancel, MessageBoxIcon.Error),
            uiScheduler.Value)
          .Select(result => result == DialogResult.OK)
          .First();
    }

    public bool WarnDialog(string message)
    {
      return Observable
        .Start(() => MessageBox.Show(message, Resources.Common_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation),
          uiScheduler.Value)
        .Select(result => result == DialogResult.OK)
        .First();
    }

    public bool InputDialog(string title, string description, out string input)
    {
      // An out parameter cannot be captured in a lambda, so a local receives the text and is
      // copied out after First() returns.
      string inputValue = null;
      var result =
        Observable
        .Start(() => Controls.InputDialog.ShowDialog(title, description, out inputValue), uiScheduler.Value)
        .First();

      input = inputValue;

      return result;
    }

    public bool NumberInputDialog(string title, string description, int minValue, int maxValue, ref int value)
    {
      // The same applies to ref. The starting value goes into a copy, the dialog may change that
      // copy, and the copy is written back whatever the dialog returns.
      var inputValue = value;
      var result =
        Observable
        .Start(() => Controls.NumberInputDialog.ShowDialog(title, description, minValue, maxValue, ref inputValue), uiScheduler.Value)
        .First();

      value = inputValue;

      return result;
    }
  }
}
