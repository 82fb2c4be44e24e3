/*
 * Manages one lazily created preview form, forwarding frames to it while it exists and publishing
 * visibility changes through IsVisible.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Mars.quariVia.Core.Controls;

namespace Mars.quariVia.Core.Services
{
  public class PreviewWindowService : IPreviewWindow
  {
    readonly ISubject<bool> isVisible = new Subject<bool>();
    private PriviewWindowForm form;

    public IObservable<bool> IsVisible
    {
      get { return isVisible; }
    }

    public void ShowImage(Bitmap frame)
    {
      // Frames are dropped while no form exists.
      if (form != null) form.UpdatePreview(frame);
    }

    public void SetVisible(bool visible)
    {
      if (visible) {
        Show();
      }
      else {
        Close();
      }

      isVisible.OnNext(visible);
    }

    private void Show()
    {
      if (form == null)
      {
        form = new PriviewWindowForm();
        // However the form is closed, the reference is dropped so the next Show builds a new form,
        // and false is published.
        form.Closed += (sender, args) => FormClosed();
      }

      form.Show();
    }

    private void Close()
    {
      if (form != null)
      {
        form.Close();
      }
    }

    private void FormClosed()
    {
      form = null;
      isVisible.OnNext(false);
    }
  }
}
