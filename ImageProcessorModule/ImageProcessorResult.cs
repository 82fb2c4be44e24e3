namespace ImageProcessorModule
{
    /// <summary>
    /// The outcome of processing an image: what was found, then what the user chose in the form.
    /// </summary>
    public enum ImageProcessorResult
    {
        Save,
        Continue = Save,
        FaceNotFound,
        FrameNotFit,
        Cancel,
        Skip,
        CloseApp,
        Stop = CloseApp
    }
}
