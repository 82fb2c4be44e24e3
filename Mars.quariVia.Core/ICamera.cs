/*
 * Disposable camera device with an ID and display name, which is started, stopped and paused, and
 * reports frames and playback start and end through events.
 */
using System;

namespace Mars.quariVia.Core
{
    public interface ICamera : IDisposable
    {
        string ID { get; }

        string DisplayName { get; }

        bool IsRunning { get; }

        event EventHandler<NewFrameEventArgs> NewFrame;

        event EventHandler<PlayingStartedEventArgs> PlayingStarted;

        event EventHandler<PlayingFinishedEventArgs> PlayingFinished;

        void Start();

        void Stop();

        void Pause(bool pause);
    }
}
