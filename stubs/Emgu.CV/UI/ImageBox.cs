// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
using System.Windows.Forms;

namespace Emgu.CV.UI
{
    /// <summary>
    /// A PictureBox that shows an IImage. It keeps its own copy of the image it is given, so the caller may dispose
    /// or change its image afterwards.
    /// </summary>
    public class ImageBox : PictureBox
    {
        /// <summary>
        /// What the box offers beyond showing the image. Emgu's Everything adds a context menu and pan/zoom;
        /// this stand-in has only the plain display of Minimum.
        /// </summary>
        public enum FunctionalModeOption
        {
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

        /// <summary>The shown image: a copy of the one set (null clears the box).</summary>
        public new IImage Image
        {
            get { return image; }
            set
            {
                IImage old = image;
                image = value == null || IsDisposed ? null : (IImage)value.Clone();
                if (!IsDisposed)
                    base.Image = image == null ? null : image.Bitmap;
                if (old != null)
                    old.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && image != null)
            {
                base.Image = null;
                image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }
    }
}
