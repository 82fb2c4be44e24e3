namespace ImageProcessorModule
{
    /// <summary>
    /// When the processing form is shown to the user. The value is kept as an int in the core's ProcessingWindowMode setting.
    /// </summary>
    public enum ImageProcessorMode
    {
        /// <summary>Always show the form.</summary>
        Manual,
        /// <summary>Show the form when the face is not found or the frame doesn't fit.</summary>
        SemiAuto,
        /// <summary>Show the form only when the face is not found.</summary>
        SemiAutoStrict,
        /// <summary>Never show the form (time-lapse capture).</summary>
        AutoProcess,
        /// <summary>Never show the form; images are processed even with face detection off.</summary>
        Simple,
        /// <summary>The form edits the settings on a test image.</summary>
        Configuration
    }
}
