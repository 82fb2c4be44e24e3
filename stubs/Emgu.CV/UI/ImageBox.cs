// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Windows.Forms;

namespace Emgu.CV.UI
{
    /// <summary>
    /// A PictureBox that shows an IImage: it shows the image's own bitmap, so the image must stay alive (undisposed)
    /// while it is shown.
    /// </summary>
    public class ImageBox : PictureBox
    {
        /// <summary>
        /// What the box offers beyond showing the image. Emgu's Everything adds a context menu and pan/zoom;
        /// this stand-in has only the plain display of Minimum.
        /// </summary>
        public enum FunctionalModeOption
        {
            /// <summary>
            /// Emgu also has RightClickMenu (1) and PanAndZoom (2).
            /// </summary>
            Minimum = 0,
            Everything = 3
        }

        private FunctionalModeOption functionalMode = FunctionalModeOption.Everything;
        private IImage image;

        public FunctionalModeOption FunctionalMode
        {
            get { return functionalMode; }
            set { functionalMode = value; }
        }

        /// <summary>The shown image, not a copy (null clears the box); the caller keeps it and disposes it.</summary>
        public new IImage Image
        {
            get { return image; }
            set
            {
                image = value;
                if (!IsDisposed)
                    base.Image = image == null ? null : image.Bitmap;
            }
        }
    }
}
