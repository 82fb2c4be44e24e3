using System.Runtime.InteropServices;

namespace Mars.quariVia.Ps.Camera.Sys
{
    /// <summary>
    /// The camera's live view geometry, as PSm returns it for GetLiveImageSettings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoSettings
    {
        /// <summary>
        /// The field order must match the returned bytes: six uints, then 16 palette entries, 88
        /// bytes in all.
        /// </summary>
        public uint live_image_buffer_width;
        public uint live_image_width;
        public uint live_image_height;
        public uint bitmap_buffer_width;
        public uint bitmap_width;
        public uint bitmap_height;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] palette;
    }
}
