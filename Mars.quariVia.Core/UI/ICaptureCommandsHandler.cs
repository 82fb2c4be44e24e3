/*
 * Capture commands to file, TWAIN or clipboard, with enabled flags for file and TWAIN, plus
 * observables for the capturing state and completion.
 */
using System;
using System.Reactive;

namespace Mars.quariVia.Core.UI
{
    public interface ICaptureCommandsHandler
    {
        IObservable<bool> IsCapturing { get; }

        IObservable<Unit> CaptureCompleted { get; }

        void CaptureToFile();

        bool IsCaptureToFileEnabled { get; }

        void CaptureToTwain();

        bool IsCaptureToTwainEnabled { get; }

        void CaptureToClipboard();
    }
}
