namespace Mars.quariVia.Core.Processors
{
    /// <summary>
    /// Direction of image rotation
    /// </summary>
    public enum Rotation
    {
        /// <summary>
        /// No rotation
        /// </summary>
        None,
        /// <summary>
        /// Rotate 90
        /// </summary>
        Rotate90,
        /// <summary>
        /// Rotate 180
        /// </summary>
        Rotate180,
        /// <summary>
        /// Rotate 270
        /// </summary>
        Rotate270,
        /// <summary>
        /// Alias of Rotate270, value 3, not a fifth member; a loop up to Max covers all four
        /// rotations.
        /// </summary>
        Max = Rotate270
    }

    /// <summary>
    /// Step direction, kept apart from the absolute Rotation; None is 0 and the default.
    /// </summary>
    internal enum RotationDirection
    {
        None,
        Left,
        Right
    }
}
