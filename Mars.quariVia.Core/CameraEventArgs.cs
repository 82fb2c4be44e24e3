using System;
using System.Drawing;

namespace Mars.quariVia.Core
{
    /// <summary>
    /// A new frame of the camera's live view.
    /// </summary>
    public class NewFrameEventArgs : EventArgs
    {
        public Bitmap Frame { get; set; }
    }

    /// <summary>
    /// The camera started its live view.
    /// </summary>
    public class PlayingStartedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The camera stopped its live view.
    /// </summary>
    public class PlayingFinishedEventArgs : EventArgs
    {
    }
}
