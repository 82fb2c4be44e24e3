/*
 * Tests how ImageProcessor crops ID photos around a detected face, reports faces that are missing
 * and frames that don't fit, applies colour and shape corrections, finds bright objects and drives
 * its WinForms form. Most tests draw a synthetic bitmap with Picture and read output pixels in BGR
 * order with Pixel. The form tests reach private controls and fields through the statically
 * imported Field helper. Mode-dependent answers go through NeedManualProcessIn, which sets Mode on
 * the processor before asking.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using ImageProcessorModule;
using ImageProcessorModule.Properties;
using Mars.Common;
using Xunit;
using static quariVia.Tests.Forms;

namespace quariVia.Tests.ImageProcessing
{
    public class ImageProcessorTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. Resetting
        /// Settings.Default restores default settings, so values saved by one test (such as ZoomV2)
        /// don't carry into the next.
        /// </summary>
        public ImageProcessorTests()
        {
            AppInfo.Init("quariViaTest", DeviceType.Ps, ProductType.Capture, false, new string[0]);
            Settings.Default.Reset();
        }

        #region ID photo

        [Fact]
        public void IdPhotoIsCroppedAroundTheFaceThatTheCascadeFinds()
        {
            // The image is read from Data beside the test assembly, so the file must be copied to
            // the output directory.
            using (var photo = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "astronaut.png")))
            using (var processor = new ImageProcessor(photo))
            {
                Rectangle face = processor.FaceRectangle;
                Assert.True(new Rectangle(160, 30, 160, 180).Contains(face), "face at " + face);
                Assert.InRange(face.Width, 60, 160);

                Rectangle crop = processor.CropRectangle;
                Assert.Equal(ImageProcessorResult.Save, processor.ProcessingResult);
                Assert.True(crop.Contains(face), "crop " + crop + " face " + face);
                // This holds the crop to a 3:4 width-to-height ratio within ±4. For example,
                // 300x400 gives 1200-1200=0, and 301x400 gives 4, which still passes.
                Assert.InRange(crop.Width * 4 - crop.Height * 3, -4, 4);
                // With default settings and no resizing, the processed image is exactly the crop
                // size.
                Assert.Equal(crop.Size, processor.ProcessedImage.Size);
            }
        }

        [Fact]
        public void ImageWithoutAFaceIsReportedFaceNotFound()
        {
            // A sky background with a brown band has nothing the face detector should match.
            using (var bitmap = Picture(400, 300, Color.SkyBlue, new Rectangle(50, 200, 300, 60), Color.SaddleBrown))
            using (var processor = new ImageProcessor(bitmap))
            {
                Assert.Equal(ImageProcessorResult.FaceNotFound, processor.ProcessingResult);
                // The extension sets the processor's Mode as a side effect. FaceNotFound asks for
                // the form even in SemiAutoStrict.
                Assert.True(processor.NeedManualProcessIn(ImageProcessorMode.SemiAutoStrict));
            }
        }

        [Fact]
        public void FrameThatLeavesTheImageIsMovedInsideAndReportedNotFit()
        {
            using (var bitmap = Picture(400, 300, Color.Gray, Rectangle.Empty, Color.Gray))
            using (var processor = new ImageProcessor(bitmap))
            {
                // A face in the corner puts the derived frame partly outside the image. The frame
                // is expected to be shifted back inside the 400x300 bounds and flagged NotFit.
                processor.FaceRectangle = new Rectangle(0, 0, 60, 60);

                Assert.True(processor.NotFit);
                Assert.True(new Rectangle(0, 0, 400, 300).Contains(processor.CropRectangle));
            }
        }

        [Fact]
        public void FormIsShownAsTheModeAndTheResultAsks()
        {
            using (var bitmap = Picture(400, 300, Color.Gray, Rectangle.Empty, Color.Gray))
            using (var processor = new ImageProcessor(bitmap))
            {
                // The result is forced directly. The checks below show FrameNotFit opens the form
                // only in Manual, Configuration and SemiAuto.
                processor.ProcessingResult = ImageProcessorResult.FrameNotFit;
                Assert.True(processor.NeedManualProcessIn(ImageProcessorMode.Manual));
                Assert.True(processor.NeedManualProcessIn(ImageProcessorMode.Configuration));
                Assert.True(processor.NeedManualProcessIn(ImageProcessorMode.SemiAuto));
                Assert.False(processor.NeedManualProcessIn(ImageProcessorMode.SemiAutoStrict));
                Assert.False(processor.NeedManualProcessIn(ImageProcessorMode.AutoProcess));
                Assert.False(processor.NeedManualProcessIn(ImageProcessorMode.Simple));
            }
        }

        [Fact]
        public void ProcessedFileIsSavedInItsOwnFormat()
        {
            // The same path is used as source and target, so processing overwrites the input file.
            string file = Path.Combine(Path.GetTempPath(), "quariViaProcessed.jpg");
            using (var bitmap = Picture(400, 300, Color.SkyBlue, new Rectangle(50, 200, 300, 60), Color.SaddleBrown))
                bitmap.Save(file, ImageFormat.Jpeg);

            ImageProcessor.InstantProcessImage(file, file, ImageProcessorMode.AutoProcess, false);

            using (var saved = new Bitmap(file))
                Assert.Equal(ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
            // This runs only after the Bitmap is disposed, because a Bitmap opened from a file
            // keeps that file locked while it lives.
            File.Delete(file);
        }

        #endregion

        #region Corrections

        [Fact]
        public void ColourCorrectionsChangeTheProcessedImageAsSet()
        {
            // The pixel is solid R100 G60 B20, and Pixel returns B,G,R. With Brightness 40, B 20
            // becomes 60 and G 60 becomes 100. Each step sets the previous correction back to zero
            // so only one is active.
            using (var bitmap = Picture(120, 90, Color.FromArgb(100, 60, 20), Rectangle.Empty, Color.Empty))
            using (var processor = WholeImageProcessor(bitmap))
            {
                processor.Brightness = 40;
                Assert.Equal(new byte[] { 60, 100, 141 }, Pixel(processor.ProcessedImage, 10, 10));

                processor.Brightness = 0;
                processor.Contrast = 50;
                Assert.Equal(new byte[] { 0, 0, 73 }, Pixel(processor.ProcessedImage, 10, 10));

                processor.Contrast = 0;
                processor.Gamma = 2f;
                Assert.Equal(new byte[] { 71, 124, 160 }, Pixel(processor.ProcessedImage, 10, 10));

                processor.ConvertToGrayscale = true;
                byte[] gray = Pixel(processor.ProcessedImage, 10, 10);
                Assert.True(gray[0] == gray[1] && gray[1] == gray[2]);
            }
        }

        [Fact]
        public void SharpeningResizingAndRoundedCornersChangeTheProcessedImageAsSet()
        {
            // The left half is black and the right half, from x=60, is gray 100. The sharpening
            // checks sit on either side of that edge.
            using (var bitmap = Picture(120, 90, Color.Black, new Rectangle(60, 0, 60, 90), Color.FromArgb(100, 100, 100)))
            using (var processor = WholeImageProcessor(bitmap))
            {
                processor.Sharpness = 2;
                // Sharpening pushes the gray side of the edge above 100, while the black side
                // stays clamped at 0.
                Assert.True(Pixel(processor.ProcessedImage, 60, 45)[0] > 100);
                Assert.Equal(0, Pixel(processor.ProcessedImage, 59, 45)[0]);

                processor.Sharpness = 0;
                processor.ResizingEnabled = true;
                processor.ResultSize = new Size(60, 60);
                // A 120x90 image fitted into 60x60 scales by 0.5 to 60x45, so the aspect ratio is
                // kept.
                Assert.Equal(new Size(60, 45), processor.ProcessedImage.Size);

                processor.FrameEffect = 1;
                processor.RoundedCornerRad = 100;
                processor.RoundedCornerBackground = Color.Red;
                Image<Bgr, byte> rounded = processor.ProcessedImage;
                // With radius 100 on a 60x45 image, the corner pixel is the red background, B0 G0
                // R255.
                Assert.Equal(new byte[] { 0, 0, 255 }, Pixel(rounded, 0, 0));
                // After halving, the gray half starts at x=30, so (40,22) stays gray 100.
                Assert.Equal(new byte[] { 100, 100, 100 }, Pixel(rounded, 40, 22));
            }
        }

        #endregion

        #region Object

        [Fact]
        public void ObjectCropFindsTheBrightObjectOnADarkBackground()
        {
            var algorithm = new ObjectImageProcessing();
            // The white block spans x 90..210 and y 60..160. The checks allow the found box to
            // extend up to 4 pixels outward.
            using (var bitmap = Picture(320, 240, Color.FromArgb(20, 20, 30), new Rectangle(90, 60, 120, 100), Color.White))
            using (var image = new Image<Bgr, byte>(bitmap))
            {
                Rectangle found = algorithm.GetObjectRectangle(image);
                Assert.InRange(found.X, 86, 90);
                Assert.InRange(found.Y, 56, 60);
                Assert.InRange(found.Right, 210, 214);
                Assert.InRange(found.Bottom, 160, 164);
            }
            using (var bitmap = Picture(320, 240, Color.FromArgb(20, 20, 30), Rectangle.Empty, Color.Empty))
            using (var image = new Image<Bgr, byte>(bitmap))
            {
                // A uniform background with no object yields Rectangle.Empty.
                Assert.Equal(Rectangle.Empty, algorithm.GetObjectRectangle(image));
            }
        }

        #endregion

        #region Form

        [Fact]
        public void ConfigurationFormSavesWhatTheUserSets()
        {
            // The handler is declared first so the lambda can unsubscribe itself and act only
            // once.
            EventHandler onIdle = null;
            // Configure returns only after its form closes, so the form is driven from
            // Application.Idle, which fires inside the form's message loop.
            onIdle = (s, e) =>
            {
                var form = Application.OpenForms.OfType<ImageProcessorForm>().FirstOrDefault();
                if (form == null) return;
                Application.Idle -= onIdle;
                Field<TrackBar>(form, "trackZoom").Value = 60;
                Field<Button>(form, "btnOK").PerformClick();
            };
            Application.Idle += onIdle;

            ImageProcessor.Configure();

            // Clicking OK stores the zoom slider value in the settings.
            Assert.Equal(60, Settings.Default.ZoomV2);
        }

        [Fact]
        public void FormButtonsSetTheResultThatTheWorkerReads()
        {
            Assert.Equal(ImageProcessorResult.Continue, ResultOfClicking("btnSave"));
            Assert.Equal(ImageProcessorResult.Stop, ResultOfClicking("btnClose"));
            Assert.Equal(ImageProcessorResult.Skip, ResultOfClicking("btnSkip"));
            Assert.Equal(ImageProcessorResult.Cancel, ResultOfClicking("btnCancel"));
        }

        [Fact]
        public void SourceAndResultArePaintedWithTheCropFrameAndTheFaceCenter()
        {
            using (var bitmap = Picture(400, 300, Color.SkyBlue, new Rectangle(50, 200, 300, 60), Color.SaddleBrown))
            using (var processor = new ImageProcessor(bitmap))
            using (var form = new ImageProcessorForm(processor, null))
            {
                // This is set before Show so the first paint already includes the face centre.
                processor.ShowFaceCenter = true;
                form.Show();
                var source = Field<PictureBox>(form, "imgSource");
                using (var painted = new Bitmap(source.Width, source.Height))
                {
                    source.DrawToBitmap(painted, new Rectangle(Point.Empty, source.Size));
                    Rectangle crop = Field<Rectangle>(form, "cropRectangle");
                    Point offset = Field<Point>(form, "imageOffset");
                    // The crop rectangle is in picture-box image coordinates, so imageOffset is
                    // added to get a control pixel. SkyBlue is R135 B235, so the crop centre
                    // should stay blue-dominated.
                    Color inCrop = painted.GetPixel(offset.X + crop.X + crop.Width / 2, offset.Y + crop.Y + crop.Height / 2);
                    Assert.True(inCrop.B > inCrop.R + 50, "crop shows " + inCrop);
                }
                var result = Field<PictureBox>(form, "imgResult");
                // The result box is painted only to check that drawing completes.
                using (var painted = new Bitmap(result.Width, result.Height))
                    result.DrawToBitmap(painted, new Rectangle(Point.Empty, result.Size));
            }
        }

        /// <summary>
        /// SkipButtonEnabled is set on both the processor and the form, because PerformClick does
        /// nothing on a button that can't be selected.
        /// </summary>
        private static ImageProcessorResult ResultOfClicking(string button)
        {
            using (var bitmap = Picture(400, 300, Color.Gray, Rectangle.Empty, Color.Gray))
            using (var processor = new ImageProcessor(bitmap) { SkipButtonEnabled = true })
            using (var form = new ImageProcessorForm(processor, null) { SkipButtonEnabled = true })
            {
                form.Show();
                // This handles pending messages after Show so the form has loaded before a button
                // is clicked.
                Application.DoEvents();
                Field<Button>(form, button).PerformClick();
                return processor.ProcessingResult;
            }
        }

        #endregion

        #region Images

        private static ImageProcessor WholeImageProcessor(Bitmap bitmap)
        {
            // With cropping off, the processed image covers the whole bitmap, so pixel coordinates
            // match the source.
            var processor = new ImageProcessor(bitmap) { ApplyCropRectangle = false };
            // Writing the face back runs the FaceRectangle setter, so crop-dependent state is
            // computed with ApplyCropRectangle already false.
            processor.FaceRectangle = processor.FaceRectangle;
            return processor;
        }

        private static Bitmap Picture(int width, int height, Color background, Rectangle area, Color areaColor)
        {
            // A 24bpp bitmap maps directly onto the three channels of Image<Bgr, byte>.
            var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(background);
                // An empty area means a plain background, and areaColor is then ignored.
                if (!area.IsEmpty)
                {
                    using (var brush = new SolidBrush(areaColor))
                        graphics.FillRectangle(brush, area);
                }
            }
            return bitmap;
        }

        private static byte[] Pixel(Image<Bgr, byte> image, int x, int y)
        {
            // Data is indexed by row, column and channel, in B, G, R channel order.
            return new[] { image.Data[y, x, 0], image.Data[y, x, 1], image.Data[y, x, 2] };
        }

        #endregion
    }

    internal static class ImageProcessorModes
    {
        /// <summary>
        /// This leaves the processor in the given mode after the call, so later checks on the same
        /// processor see that mode.
        /// </summary>
        public static bool NeedManualProcessIn(this ImageProcessor processor, ImageProcessorMode mode)
        {
            processor.Mode = mode;
            return processor.NeedManualProcess();
        }
    }
}
