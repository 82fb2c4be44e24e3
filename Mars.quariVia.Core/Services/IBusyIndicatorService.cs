/*
 * Shows a busy indicator under a parent control, either by message or by form; each Show returns
 * an IDisposable handle.
 */
using System;
using System.Windows.Forms;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IBusyIndicatorService : IService
    {
        void SetParent(Control parent);
        IDisposable Show(string message);
        IDisposable Show(Form form);
    }
}
