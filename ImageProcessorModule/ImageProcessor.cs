using System;
using System.IO;
using System.Collections.Generic;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using System.Drawing;
using ImageProcessorModule.Properties;
using Mars.Common.Tools;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;


namespace ImageProcessorModule {
    /// <summary>
    /// Holds the original image, a preview copy and a working image. It detects the object,
    /// computes the crop from the settings and builds the output on request. It owns and disposes
    /// all three images.
    /// </summary>
    public class ImageProcessor : IDisposable {

        private Rectangle defaultFaceRectangle = Rectangle.Empty;
        public Rectangle DefaultFaceRectangle {
            get { return defaultFaceRectangle; }
            set { defaultFaceRectangle = value;}
        }

        private bool skipButtonEnabled = false;
        public bool SkipButtonEnabled {
            get { return skipButtonEnabled;}
            set { skipButtonEnabled = value; }
        }

		/// <summary>
		/// The no-op default lets this event be passed to the form without a null check.
		/// </summary>
		private EventHandler<ImageProcessorEventArgs> setAsDefaultPressed = (s, e) => {};
		private event EventHandler<ImageProcessorEventArgs> SetAsDefaultPressed {
            add { setAsDefaultPressed += value; }
            remove { setAsDefaultPressed -= value; }
		}
        #region Private Fields

        private Image<Bgr, byte> realImage; //original image to process	
        /// <summary>
        /// May be the same instance as realImage, so every dispose checks identity first.
        /// </summary>
        private Image<Bgr, byte> previewImage; //copy of realImage
        private Image<Bgr, byte> sharpedImage; //image to which sharpness filter is applied		

        #endregion
        /// <summary>
        /// Every public constructor chains here, so processingAlgorithm is set before Initialize
        /// calls it.
        /// </summary>
        private ImageProcessor() {
            CropRectangle = Rectangle.Empty;
            ProcessingResult = ImageProcessorResult.Save; //default value
            Mode = ImageProcessorMode.Manual; //default value
            processingAlgorithm = ImageProcessingAlgoFactory.Create();
        }

        /// <summary>
        /// Initializes a new instance of the ImageProcessor class
        /// </summary>
        /// <param name="imageFileName">Path to the source image</param>
        public ImageProcessor(string imageFileName) : this()
        {
            // ProcessImage later overwrites this file and writes the tags back into it.
            imageName = imageFileName;
            
            //use bitmap constructor because Image constructor leaves a locked file lock
            using (var bmp = new Bitmap(imageFileName))
            {
                imageFormat = bmp.RawFormat;
                Initialize(bmp);
            }

            // Tags are captured only by this constructor, because only it knows the file.
            PreserveTags();
        }

        public ImageProcessor(Bitmap image) : this(image, Rectangle.Empty) {
           
        }

        public ImageProcessor(Bitmap image, Rectangle defaultFaceRectangle) : this() {
            DefaultFaceRectangle = defaultFaceRectangle;
            Initialize(image);
        }

        /// <summary>
        /// Initializes image and all default settings
        /// </summary>
        private void Initialize(Bitmap image) {
            Gamma = 1.0f;           
            ProcessingResult = ImageProcessorResult.Save;
            // RotateCW and RotateCCW pass realImage.Bitmap in, so the old images are disposed only
            // after the new copy exists.
            var previousImage = realImage;
            var previousPreview = previewImage;
            //copy original image
            realImage = new Image<Bgr, byte>(image);
            //copy constrained image to detect face quicker
            var constrainedImage = realImage.Clone();
            bool imageIsResized = false;
            float ratio;
            // Detection runs on a copy at most 300 px wide; a 1200 px wide image is scaled by
            // 0.25.
            if (realImage.Width > MaxImageWidth) //shrink the image
            {
                ratio = (float)MaxImageWidth / realImage.Width;
                constrainedImage.Dispose();
                constrainedImage = realImage.Resize(ratio, INTER.CV_INTER_LINEAR);
                imageIsResized = true;
            }

            // The preview is at most 1000 px wide; smaller images share realImage.
            if (realImage.Width > MaxPreviewImageWidth) {
                ratio = (float)MaxPreviewImageWidth / realImage.Width;
                previewImage = realImage.Resize(ratio, INTER.CV_INTER_LINEAR);
            } else {
                previewImage = realImage;
            }
            // Skips previousPreview when it is previousImage, so the object is not disposed twice.
            if (previousPreview != null && previousPreview != previousImage) previousPreview.Dispose();
            if (previousImage != null) previousImage.Dispose();

            // The result is in constrainedImage coordinates; below it is scaled to realImage only
            // when the copy was shrunk.
            faceRectangle = processingAlgorithm.GetObjectRectangle(constrainedImage);             
            //Processing - get face rectangle
            //if haar can't detect the face, return Rectange.Empty
            if (faceRectangle.IsEmpty) {
                //do nothing - the face was not found
                ProcessingResult = ImageProcessorResult.FaceNotFound; 
                // DefaultFaceRectangle is used as given, in realImage coordinates.
                if (DefaultFaceRectangle == Rectangle.Empty)
                {
                    // The fallback box is centred and keeps 20% of each side, then is made square:
                    // 1000x800 gives 400,320 200x160, then 200x200.
                    faceRectangle = new Rectangle(0, 0, realImage.Width, realImage.Height);
                    faceRectangle.Inflate(-(int) (realImage.Width/2.5f), -(int) (realImage.Height/2.5f));
                    faceRectangle.Height = faceRectangle.Width;
                
                }else
                {
                    faceRectangle = DefaultFaceRectangle;
                }
                
                   
            } else if (imageIsResized) //face is found but the image is resized before face detection - resize the face rectangle
                      faceRectangle = TranslateRectangle(constrainedImage.Size, realImage.Size, faceRectangle);

            // Disposed only after its size has been used to translate the rectangle.
            constrainedImage.Dispose();

            // Settings must be loaded before the crop is computed, because GetCropRectangle reads
            // zoom, ratios and offsets.
            LoadSettings();
            CropRectangle = GetCropRectangle(); //get crop preview

            // FaceNotFound outranks FrameNotFit; notFit comes from the GetCropRectangle call just
            // above.
            if (NotFit && ProcessingResult != ImageProcessorResult.FaceNotFound)
                ProcessingResult = ImageProcessorResult.FrameNotFit;
        }

        private void PreserveTags() {
            tagsContainer.LoadTags(imageName);
        }

        private void RestoreTags() {
            tagsContainer.RestoreTags();
        }

        //RELEASE RESOURCES
        public void Dispose() {
            // The preview is disposed only when it is a separate image.
            if (previewImage!=null && previewImage!=realImage) previewImage.Dispose();
            if (realImage!=null) realImage.Dispose();
            if (sharpedImage!=null) sharpedImage.Dispose();
        }

        public Rectangle FaceRectangle {
            get { return faceRectangle; }
            set {
                // Changing the face rectangle always recomputes the crop.
                faceRectangle = value;
                CropRectangle = GetCropRectangle();
            }
        }

        //Based on settings make the person face fit in to the frame
        private Rectangle cropRectangle;
        public Rectangle CropRectangle {
            get { return cropRectangle;}
            set { cropRectangle = value;}
        }

        private bool notFit = false;
        /// <summary>
        /// Answers the question if the face fits in to the crop rectangle. At this time notFit flag can be false positive.
        /// </summary>
        public bool NotFit {
            // Updated only when GetCropRectangle runs with cropping enabled; otherwise the
            // previous value is kept.
            get { return notFit; } //if the entire face doesn't fit in the frame

        }

        //Mode in which class works
        private ImageProcessorResult processingResult;
        public ImageProcessorResult ProcessingResult
        {
            get { return processingResult; }
            set { processingResult = value; }
        }

        private ImageProcessorMode mode;
        public ImageProcessorMode Mode {
            get {return mode;}
            set {mode = value;}
        }

        /// <summary>
        /// Every get reruns the whole pipeline and returns a new image that the caller must
        /// dispose.
        /// </summary>
        public Image<Bgr, byte> ProcessedImage {
            get { return GetProcessedImage(false); }
        }

        public Bitmap CloneProcessedImage() {
            var result = ProcessedImage;
            if (result == null) return null;

            var bmp = result.Bitmap;
            if (bmp == null) return null;

            // The clone is taken before result is disposed, so the returned bitmap does not depend
            // on it.
            var clone = (Bitmap) bmp.Clone();
            result.Dispose();
            return clone;
        }

        /// <summary>
        /// Same pipeline on the preview-size image, with the crop scaled to preview coordinates.
        /// </summary>
        public Image<Bgr, byte> PreviewImage {
            get { return GetProcessedImage(true); }
        }

        public Image<Bgr,byte> RealImage {
            get { return realImage; }
        }

        //IMAGE CORRECTION OPTIONS
        //-100..100
        private int brightness;
        public int Brightness {
            get { return brightness; }
            set { brightness = value;}
        }


        //-100...100
        private int contrast;
        public int Contrast {
            get { return contrast; }
            set { contrast = value;}
        }
             
        //Image gamma
        private float gamma;
        public float Gamma {
            get { return gamma; }
            set { gamma = value; }
        }

        //Image sharpness 0 - not sharped, 100 - very sharp
        private int sharpness;
        public int Sharpness {
            get { return sharpness; }
            set { sharpness = value;}
        }

        private bool grayscale;
        public bool ConvertToGrayscale {
            get { return grayscale; }
            set { grayscale = value; }
        }

        //CROP OPTIONS
        //100 is the max value and don't apply ratio correction if widht < height
        //100 - 50000
        private int zoom;
        /// <summary>
        /// Used as a divisor of the face height in GetCropRectangle.
        /// </summary>
        public int Zoom {
            get { return zoom;}
            set { zoom = value;} 
        }

        //vertical offset from a person center. 0 - to the top; 100 - to the bottom
        //-50%  - 150%
        private int verticalOffset;
        public int VerticalOffset {
            get { return verticalOffset; }
            set { verticalOffset = value; }
        }

        //-50 - 150 (-50 - right; 150 - left)
        private int horizontalOffset;
        public int HorizontalOffset {
            get { return horizontalOffset; }
            set { horizontalOffset = value;}
        }

        private decimal widthRatio;
        public decimal WidthRatio {
            get { return widthRatio;}
            set { widthRatio = value;}
        }

        private decimal heightRatio;
        public decimal HeightRatio
        {
            get { return heightRatio; }
            set { heightRatio = value; }
        }

        //0 - nothing to do, 1 - draw round corner 
        private int frameEffect;
        public int FrameEffect {
            get { return frameEffect; }
            set { frameEffect = value; }
        }

        //rounded corner radius (0 - 100)
        private uint roundedCornerRad;
        public uint RoundedCornerRad {
            get { return roundedCornerRad; }
            set { roundedCornerRad = value; }
        }

        //rounded corner radius background
        private Color roundedCornerBG;
        public Color RoundedCornerBackground {
            get { return roundedCornerBG; }
            set { roundedCornerBG = value; }
        }

        //if enabled draw colored rectangle around the recognized face
        private bool showFaceRectangle;
        public bool ShowFaceRectangle {
            get { return showFaceRectangle; }
            set { showFaceRectangle = value; }
        }

        //if enabled draw the center of the recognized face
        private bool showFaceCenter;
        public bool ShowFaceCenter {
            get { return showFaceCenter; }
            set { showFaceCenter = value; }
        }

        //Answer the question if the image should be cropped. If false no crop is performed and Brightness, Contast etc isn't applied either
        private bool applyCropRectangle; 
        public bool ApplyCropRectangle {
            get { return applyCropRectangle;}
            set { applyCropRectangle = value; }
        }

        //Answers the question if image resizing is enabled. IF disabled no resizing is performed
        private bool resizingEnabled;
        public bool ResizingEnabled {
            get { return resizingEnabled; }
            set { resizingEnabled = value; }
        }

        //Answers the question if image enlarge should be performed. IF disabled no upscaling is performed
        private bool enlargeEnabled;
        public bool EnlargeEnabled {
            get { return enlargeEnabled; }
            set { enlargeEnabled = value; }
        }

        //Desired result size
        private Size resultSize;
        public Size ResultSize {
            get { return resultSize;}
            set { resultSize = value;}
        }

        /// <summary>
        /// Static, so the value is shared by every instance.
        /// </summary>
        private static bool lockedMode = false;
        public static bool LockedMode {
            get { return lockedMode;}
            set {lockedMode = value;}
        }

		public string Title {
            get { return GetTitle(); }
		}

        public string ObjectName {
            get { return processingAlgorithm.ObjectName; }
        }

        private string sourceFile;
        public string SourceFile {
            get { return sourceFile; }
            set { sourceFile = value; }
        }

        private string GetTitle() {
            // Adds the file name only when SourceFile is set.
            return SourceFile.IsNullOrEmpty() ? processingAlgorithm.Title : string.Format("{0} - {1}", processingAlgorithm.Title, Path.GetFileName(SourceFile));
		}

        #region Save/Restore

        public void SaveSettings() {
            Settings.Default.ApplyCropSettings = ApplyCropRectangle;
            Settings.Default.ZoomV2 = Zoom;
            Settings.Default.VerticalOffsetV2 = VerticalOffset;
            Settings.Default.HorizontalOffsetV2 = HorizontalOffset;
            Settings.Default.WidthRatio = WidthRatio;
            Settings.Default.HeightRatio = HeightRatio;
            Settings.Default.Brightness = Brightness;
            Settings.Default.Contrast = Contrast;
            Settings.Default.Gamma = Gamma;
            Settings.Default.Sharpness = Sharpness;
            Settings.Default.ResultSize = ResultSize;
            Settings.Default.ResizingEnabled = ResizingEnabled;
            Settings.Default.EnlargeEnabled = EnlargeEnabled;
            Settings.Default.FrameEffect = FrameEffect;
            Settings.Default.RoundedCornerRad = RoundedCornerRad;
            Settings.Default.RoundedCornerBackground = RoundedCornerBackground;
            Settings.Default.ShowFaceRectangle = ShowFaceRectangle;
            Settings.Default.ShowFaceCenter = ShowFaceCenter;
            Settings.Default.ConvertToGrayscale = ConvertToGrayscale;
            Settings.Default.Save();
        }

        /// <summary>
        /// Defaults are saved and reloaded into this instance; the crop rectangle is not recomputed
        /// here.
        /// </summary>
        public void ResetSettings() {
            Settings.Default.Reset();
            Settings.Default.Save();
            LoadSettings();
        }

        //Restore crop settings form the profile
        public void LoadCropSettings() {
            ApplyCropRectangle = ImageProcessorModule.Properties.Settings.Default.ApplyCropSettings;
            Zoom = ImageProcessorModule.Properties.Settings.Default.ZoomV2;
            VerticalOffset = ImageProcessorModule.Properties.Settings.Default.VerticalOffsetV2;
            HorizontalOffset = ImageProcessorModule.Properties.Settings.Default.HorizontalOffsetV2;
            WidthRatio = ImageProcessorModule.Properties.Settings.Default.WidthRatio;
            HeightRatio = ImageProcessorModule.Properties.Settings.Default.HeightRatio;
            FrameEffect = ImageProcessorModule.Properties.Settings.Default.FrameEffect;
            RoundedCornerRad = ImageProcessorModule.Properties.Settings.Default.RoundedCornerRad;
            RoundedCornerBackground = ImageProcessorModule.Properties.Settings.Default.RoundedCornerBackground;
        }

        //Restore color correction settings from the profile
        public void LoadCorrectionSettings() {
            Brightness = ImageProcessorModule.Properties.Settings.Default.Brightness;
            Contrast = ImageProcessorModule.Properties.Settings.Default.Contrast;
            Gamma = ImageProcessorModule.Properties.Settings.Default.Gamma;
            Sharpness = ImageProcessorModule.Properties.Settings.Default.Sharpness;
            ConvertToGrayscale = ImageProcessorModule.Properties.Settings.Default.ConvertToGrayscale;
        }

        //Restore last image crop and edit options from the profile
        private void LoadSettings() {

            //CROP
            LoadCropSettings();
            
            //COLOR CORRECTION
            LoadCorrectionSettings();

            //RESIZE
            ResizingEnabled = ImageProcessorModule.Properties.Settings.Default.ResizingEnabled;
            EnlargeEnabled = ImageProcessorModule.Properties.Settings.Default.EnlargeEnabled;
            ResultSize = ImageProcessorModule.Properties.Settings.Default.ResultSize;

            //EXTRA
            ShowFaceRectangle = ImageProcessorModule.Properties.Settings.Default.ShowFaceRectangle;
            ShowFaceCenter = ImageProcessorModule.Properties.Settings.Default.ShowFaceCenter;
        }
        #endregion

        //General image pocessing function, apply all settings to the image
        private Image<Bgr, byte> GetProcessedImage(bool preview) {

            // Sharpening replaces sharpedImage and clears its ROI, so the crop has to be applied
            // after it.
            ApplySharpness(preview);
            ApplyCrop(preview);

            byte[] lutForBrightnessContrast = GetLutForBrightnessAndContrast(); 
            byte[] lutForGamma = GetLutForGamma();
            
            // Copy takes only the ROI set by ApplyCrop, so later steps work on the cropped region.
            Image<Bgr, byte> returnImage = sharpedImage.Copy();
            using (Matrix<Byte> gammaLut = new Matrix<byte>(lutForGamma)) {
                // Gamma 1 would leave pixels unchanged, so the lookup table is skipped.
                if (Gamma != 1.0f) {
                    CvInvoke.cvLUT(returnImage, returnImage, gammaLut);
                }
            }
            using (Matrix<Byte> brightnessContrastLut = new Matrix<byte>(lutForBrightnessContrast)) {
                // Brightness 0 with contrast 0 gives an identity table, so it is skipped.
                if (Brightness != 0 || Contrast != 0) {
                    CvInvoke.cvLUT(returnImage, returnImage, brightnessContrastLut);
                }
            }
       
            ApplyGrayscale(returnImage);
            // ApplyResizing may dispose its input and return a new image, so the reference must be
            // replaced.
            returnImage = ApplyResizing(returnImage, preview);

            // Corners are drawn last so that they match the final output size.
            DrawRoundCorner(returnImage);
            
            return returnImage;
        }//GetProcessedImage

        public void RotateCW() {
            Bitmap bitmap = realImage.Bitmap;
            bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
            // Initialize rebuilds all images, runs detection again, reloads settings and resets
            // ProcessingResult.
            Initialize(bitmap);
        }

        public void RotateCCW() {
            Bitmap bitmap = realImage.Bitmap;
            bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
            Initialize(bitmap);
        }

        private Image<Bgr, Byte> ApplyResizing(Image<Bgr, Byte> image, bool preview) {
            // For final output with no size set, ResultSize takes the cropped size and keeps it
            // for later calls.
            if (ResultSize.IsEmpty && !preview)
                ResultSize = image.Size;

            var alreadyFits = ResizingUtils.FillsIn(image.Size, ResultSize);
            
            if (ResultSize.IsEmpty || !ResizingEnabled || (alreadyFits && !EnlargeEnabled))
                return image;

            var resizer = new ImageResizer();
            var resized = resizer.Resize(image, ResultSize);
            // The input is disposed whenever a new image is returned.
            image.Dispose();
            return resized;
        }

        //crops image corners to add rounded corners
        private void DrawRoundCorner(Image<Bgr, byte> img) {
            if (FrameEffect != 1)
                return;

            int width = img.Bitmap.Width;
            int height = img.Bitmap.Height;
            // The pixels are copied before the background fill and drawn back through the rounded
            // clip, so only the corners show the background.
            Bitmap bitmapCopy = new Bitmap(img.Bitmap);
            Graphics g = Graphics.FromImage(img.Bitmap);
            // Radius is RoundedCornerRad percent of a quarter of the shorter side: 400x600 with 50
            // gives 100 * 0.5 = 50.
            float percent = (float) RoundedCornerRad/100;
            float LimitingWidth = img.Bitmap.Width/4f;
            if (img.Bitmap.Width > img.Bitmap.Height)
                LimitingWidth = img.Bitmap.Height/4f;

            int radius = (int) (LimitingWidth*percent);
            GraphicsPath path = CreateRoundRect(0, 0, width, height, radius);

            //fill the whole image with the background color
            using (var brush = new SolidBrush(RoundedCornerBackground))
                g.FillRectangle(brush, 0, 0, width, height);

            //crop the image with round corner rectangle 
            using (var region = new Region(path))
                g.Clip = region;

            g.DrawImage(bitmapCopy, 0, 0);
            g.Dispose();
            bitmapCopy.Dispose();
            path.Dispose();

        }
        
        private void ApplyGrayscale(Image<Bgr, byte> image) {
            if (ConvertToGrayscale == false) return;

            using (var grayImage = image.Convert<Gray, byte>()) {
                // Gray is converted back into the same Bgr image, so the format stays
                // three-channel with equal channels.
                image.ConvertFrom(grayImage);
            }
        }

        /// <summary>
        /// Traces clockwise from the top-left corner. With radius at most a quarter of the shorter
        /// side, the corner arcs cannot overlap.
        /// </summary>
        public static GraphicsPath CreateRoundRect(int x, int y, int width, int height, int radius) {
            int xw = x + width;
            int yh = y + height;
            int xwr = xw - radius;
            int yhr = yh - radius;
            int xr = x + radius;
            int yr = y + radius;
            int r2 = radius*2;
            int xwr2 = xw - r2;
            int yhr2 = yh - r2;

            GraphicsPath p = new GraphicsPath();
            p.StartFigure();

            p.AddArc(x, y, r2, r2, 180, 90);
            p.AddLine(xr, y, xwr, y);
            p.AddArc(xwr2, y, r2, r2, 270, 90);
            p.AddLine(xw, yr, xw, yhr);
            p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
            p.AddLine(xwr, yh, xr, yh);
            p.AddArc(x, yhr2, r2, r2, 90, 90);
            p.AddLine(x, yhr, x, yr);
            p.CloseFigure();

            return p;
        }

        //gamma correction look up table
        private byte[] GetLutForGamma() {
            byte[] lut = new byte[256];
            for (int i = 0; i < 256; i++) {
                // out = 255 * (i/255)^(1/Gamma), rounded; with Gamma 2, input 64 gives 128.
                lut[i] = (byte)Math.Min(255, (int)(255 * Math.Pow(i / 255f, 1.0f / Gamma) + 0.5));
            }
            return lut;
        }

        /// <summary>
        /// Computes look up table for brightness and contrast corrections.
        /// </summary>
        /// <returns>
        /// LUT for brightness and contrast
        /// </returns>
        private byte[] GetLutForBrightnessAndContrast() {
            byte[] lut = new byte[256];
            double factor;double intercept;double ov;
            //Special case handling to get the edges right for brightness and contrast.
            if (Contrast > 0) {
                // Positive contrast stretches values around the middle: Contrast 50 with
                // Brightness 0 maps 64..191 to about 1..254.
                ov = ((127.0f * Contrast) / 100f);
                factor = 255 / (255 - (ov * 2));
                intercept = factor * (Brightness - ov);
            }else
            {
                // Zero or negative contrast compresses values: Contrast -50 with Brightness 0 maps
                // 0..255 to 64..192.
                ov = ((-128.0f * Contrast) / 100f);
                factor = (256 - (ov * 2)) / 255;
                intercept = factor * Brightness + ov;
            }
            for (int i = 0; i < 256; i++) {
                int newColor = (int)Math.Round(factor * i + intercept);
                // Values are clamped so that the byte cast cannot wrap.
                newColor = Math.Max(0, newColor);
                newColor = Math.Min(255, newColor);
                lut[i] = (byte)newColor;
            }
            return lut;
        }

        //When algorithm works in manual mode and a user moves crop rectangle in preview image
        //this rectangle should be "translated" to the real image i.e. processedImage which is sharpedImage converted to Bitmap with specified crop rectangle			
        private void ApplyCrop(bool preview) {
            // An empty crop leaves the whole sharpened image in use.
            if (CropRectangle != Rectangle.Empty) {
                Rectangle actualCropRect = CropRectangle;
                // The crop is kept in realImage coordinates and scaled down for the preview.
                if (preview)
                    actualCropRect = TranslateRectangle(realImage.Size, previewImage.Size, CropRectangle);
                sharpedImage.ROI = actualCropRect;
            }
        }
        
        //Sets image sharpness level. Sharpness depends on the size of the preview image and on the original image, otherwise the sharpness in preview is much different to the sharpness in the real image.
        private void ApplySharpness(bool preview) {
            // Rebuilt from the unsharpened source on every call, so passes never accumulate across
            // calls.
            if (sharpedImage!=null) 
                sharpedImage.Dispose();

            //first, copy source image and reset ROI
            sharpedImage = preview ? previewImage.Copy() : realImage.Copy();

            //second, prepare sharp kernel
            ConvolutionKernelF sharpKernel = new ConvolutionKernelF(
                new float[,]{
							{-0.06f, -0.06f, -0.06f},
							{-0.06f, 1.48f, -0.06f},
							{-0.06f, -0.06f, -0.06f}
							},
                new System.Drawing.Point(1, 1));


            //if need, apply kernel sharpKernel again and again
            for (int i = 0; i < Sharpness; i++) {
                CvInvoke.cvFilter2D(sharpedImage, sharpedImage, sharpKernel.Ptr, sharpKernel.Center);
            }

            sharpedImage.ROI = Rectangle.Empty;

        }//ApplySharpness


        private Rectangle GetCropRectangle() {
            // With cropping off, the whole image is used and notFit keeps its last value.
            if (!ApplyCropRectangle) return new Rectangle(new Point(0, 0), realImage.Size);

            Size cropImageSize = realImage.Size;
            RectangleF newCropRect = faceRectangle;


            PointF faceCenter = new PointF(newCropRect.X + newCropRect.Width/2,
                                           newCropRect.Y + newCropRect.Height/2);

            // Below, the height becomes H*100/Zoom about the same centre: a 200 px face gives 100
            // at Zoom 200 and 400 at Zoom 50.
            float faceLargestSize = newCropRect.Height;

            //zoom setting is relative so to the image greater side
            //crop rect width shouldn't be larger than image width.

            //Zoom = 100 means that face rect should touch image sides (vertically or horizontally. 
            //Zoom = 50 means that face rect is bigger twice than the image (vertically or horizontally)

            //zoom = 100 - faceRectHeigth = imageHeigth
            //zoom = 200 - facRectHeigth = imageHeigth/2
            //zoom  = 50 facRecrHeigth = imageHeiggth *2

            newCropRect.Inflate(0, -(newCropRect.Height - (newCropRect.Height*100)/Zoom)/2);


            //Aspect ratio set by user. 1 - square, <1 - taller; >1 - wider
            //finds max value of width and height. To make face fit in to the image use crop rect side depending on settings.
            float ratioWidth = (float) WidthRatio;
            float ratioHeight = (float) HeightRatio;
            float aspectRatio = ratioWidth/ratioHeight; //if 1 - square; if > 1 - wider; if < 1 - taller

            // Width is set to height times the aspect ratio about the same centre; height 400 at
            // 3:4 gives 300.
            newCropRect.Inflate(-(newCropRect.Width - (newCropRect.Height*aspectRatio))/2, 0);


            //here, crop rectangle has the same aspect ratio as selected
            //but needs checking if it fits in the image
            if (newCropRect.Width > cropImageSize.Width) {
                // Too wide: it shrinks to the image width while keeping the ratio and the centre.
                float newW = cropImageSize.Width;
                float newH = newW/aspectRatio;
                newCropRect.Inflate((newW - newCropRect.Width)/2,
                                          (newH - newCropRect.Height)/2);

            }

            // Too tall: it shrinks to the image height, which also keeps it within the width.
            if (newCropRect.Height > cropImageSize.Height) { //result rectangle too high				
                float newH = cropImageSize.Height;
                float newW = newH*aspectRatio;
                newCropRect.Inflate((newW - newCropRect.Width)/2,
                                         (newH - newCropRect.Height)/2);
            }


            //here we adjust face image position so that center of the face "moved" from the frame center up or down
            //positive value for Vertical offset shifts face down

            float cropWidthWithoutOffset = newCropRect.Width/100*(100 - HorizontalOffset - 50);
            float cropHeigthWithoutOffset = (newCropRect.Height/100)*(VerticalOffset - 50);

            float newCenterX = cropWidthWithoutOffset + faceCenter.X;
            float newCenterY = cropHeigthWithoutOffset + faceCenter.Y;

            // The crop is still centred on the face, so it moves by faceCenter minus newCenter,
            // opposite the computed shift. HorizontalOffset 100 puts the face on the left edge;
            // VerticalOffset 100 puts it on the bottom edge.
            newCropRect.Offset((newCropRect.Left + newCropRect.Width/2 - newCenterX),
                                     (newCropRect.Top + newCropRect.Height/2 - newCenterY));

            notFit = false;
            // Checked before clamping. Touching the right or bottom edge also counts as not
            // fitting.
            if (newCropRect.Left < 0 || newCropRect.Top < 0 ||
                newCropRect.Right >= cropImageSize.Width ||
                newCropRect.Bottom >= cropImageSize.Height)
                notFit = true;


            // The crop is shifted back inside horizontally and cut to the image only if it is
            // still outside.
            if (newCropRect.Left < 0) //crop rect is out of the frame			
                newCropRect.Offset(-newCropRect.Left, 0);

            if (newCropRect.Right >= cropImageSize.Width)
                newCropRect.Offset(cropImageSize.Width - newCropRect.Right, 0);

            if (newCropRect.Left < 0) //rect is wider then original image
                newCropRect.Intersect(new RectangleF(0, 0, cropImageSize.Width, cropImageSize.Height));



            // The same is done vertically.
            if (newCropRect.Top < 0) newCropRect.Offset(0, -newCropRect.Top); //Crop rect is out of the frame

            if (newCropRect.Bottom >= cropImageSize.Height) newCropRect.Offset(0, cropImageSize.Height - newCropRect.Bottom);

            if (newCropRect.Top < 0) newCropRect.Intersect(new RectangleF(0, 0, cropImageSize.Width, cropImageSize.Height));


            //it can really happens
            if (newCropRect.Width < 5) newCropRect.Width = 5;
            if (newCropRect.Height < 5) newCropRect.Height = 5;

            return Rectangle.Round(newCropRect);

        }//GetCropRectangle

        public static Rectangle TranslateRectangle(Size srcSize, Size destSize, Rectangle rectangle) {
            RectangleF srcRect = rectangle;

            // Each axis is scaled separately: for 4000 to 1000 px wide, the ratio is 0.25 and X
            // 800 becomes 200.
            float ratioW = ((float)destSize.Width) / ((float)srcSize.Width); //real to preview
            float ratioH = ((float)destSize.Height) / ((float)srcSize.Height);

            srcRect.Width = srcRect.Width * ratioW;
            srcRect.Height = srcRect.Height * ratioH;
            srcRect.X = srcRect.X * ratioW;
            srcRect.Y = srcRect.Y * ratioH;

            return Rectangle.Round(srcRect);
        }


        public bool NeedManualProcess() {
            bool result = false;
            // Manual and Configuration always show the form. SemiAuto shows it on either failure,
            // SemiAutoStrict only when no face was found, and other modes never.
            switch (Mode) {
                case ImageProcessorMode.Manual:
                case ImageProcessorMode.Configuration:
                    result = true;
                    break;
                case ImageProcessorMode.SemiAuto:
                    result = (ProcessingResult == ImageProcessorResult.FaceNotFound) || (ProcessingResult == ImageProcessorResult.FrameNotFit);
                    break;
                case ImageProcessorMode.SemiAutoStrict:
                    result = (ProcessingResult == ImageProcessorResult.FaceNotFound);
                    break;
            }
            return result;
        }

        //This function sets the ProcessingResult value
        public void ProcessImage() {
            //check if image fits the size requirements partially or totally		

            if (NeedManualProcess()) {
                using (var form = new ImageProcessorForm(this) { SkipButtonEnabled = SkipButtonEnabled }) {
                    // The form's set-as-default action is passed on to the subscriber.
                    form.SetAsDefaultPressed += setAsDefaultPressed;
                    form.ShowDialog();
                }
                // Configuration only edits settings and never writes the file.
                if (Mode == ImageProcessorMode.Configuration) {
                    return;
                }
            }

            // The working file is replaced by the processed image in its original format.
            File.Delete(imageName);
            using (var processedImage = ProcessedImage)
            using (var bitmap = new Bitmap(processedImage.Bitmap))
                bitmap.Save(imageName, imageFormat);

            // This must run after the save, because it rewrites the saved file with the tags
            // captured in the constructor.
            RestoreTags();
        }

        /// <summary>
        /// Overwrites workingFile; sourceFile is used only for the title.
        /// </summary>
        public static ImageProcessorResult InstantProcessImage(string workingFile, string sourceFile, ImageProcessorMode mode, bool enableSkip) {
            using (var processor = new ImageProcessor(workingFile)) {
                processor.SourceFile = sourceFile;
                processor.Mode = mode;
                processor.SkipButtonEnabled = enableSkip;
                // Set-as-default in the form stores the current settings.
                processor.SetAsDefaultPressed += (s, e) => e.ImageProcessor.SaveSettings();
                processor.ProcessImage();
                return processor.ProcessingResult;
            }
        }

        public static void Configure() {
            // Runs the form on the algorithm's test image, so no user file is touched.
            using (var image = ImageProcessingAlgoFactory.Create().TestImage) {
                using (var processor = new ImageProcessor(image)) {
                    processor.Mode = ImageProcessorMode.Configuration;
                    processor.ProcessImage();
                }
            }
        }

        #region Private Fields

        private Rectangle faceRectangle = Rectangle.Empty; //Rectangle with face in the original coordinates
        private readonly string imageName;
        private readonly ImageFormat imageFormat;
        private readonly IImageProcessingAlgorithm processingAlgorithm; //algorithm to find face and recommend strict/semi manual/fully manual settings
        private readonly ImageMetadataContainer tagsContainer = new ImageMetadataContainer();

        #region Constants
        /// <summary>
        /// Detection runs on a copy no wider than this.
        /// </summary>
        private const int MaxImageWidth = 300; //face recognition is performed on resized image - this value defines max width of that image
        private const int MaxPreviewImageWidth = 1000;
        #endregion
        #endregion        
    }

}
