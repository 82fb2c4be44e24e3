/*
 * Lets the user adjust how one image is processed, by cropping around a detected object rectangle
 * and applying brightness, contrast, gamma, sharpness and grayscale corrections, and shows a live
 * preview. The form shows a downscaled copy of the processor's image. Inside the crop frame that
 * copy is in color, and outside it is gray. A draggable ResizableRectangle marks the object.
 * Control and rectangle changes go through DrawResult, which writes the values into the
 * ImageProcessor, maps the rectangle back to full-resolution coordinates, reads the resulting crop
 * rectangle and swaps in a new preview. The controlsEventsDisabled flag silences the handlers
 * while code fills the controls, and the buttons chosen at closing set the processor's
 * ProcessingResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;

using ImageProcessorModule.Properties;

using Mars.Common;
using Mars.Common.FormState;
using Mars.Common.Tools;
using Mars.Features.Tools;

namespace ImageProcessorModule
{
    public class ImageProcessorForm : Form, ISaveableForm
    {
        /// <summary>
        /// Fractions of the object rectangle's width or height used as the arrow-key step, and as
        /// the zoom factor change. The large step applies while Control is held.
        /// </summary>
        private const float StandardStep = 0.02f;
        private const float LargeStep = 0.05f;

        /// <summary>
        /// Full-resolution image taken from the processor. The image field is this image scaled to
        /// fit imgSource, and grayImage is a grayscale copy of that scaled image.
        /// </summary>
        private Image<Bgr, byte> realImage;
        private Image<Bgr, byte> image;
        private Image<Bgr, byte> grayImage;

        /// <summary>
        /// Object rectangle in imgSource coordinates, meaning it is scaled to the display and
        /// shifted by imageOffset.
        /// </summary>
        private Rectangle faceRectangle;
        /// <summary>
        /// Crop rectangle in scaled-image coordinates without imageOffset, shrunk by two pixels on
        /// each side in DrawResult.
        /// </summary>
        private Rectangle cropRectangle = Rectangle.Empty;

        private ResizableRectangle faceRectControl;
        private double scale;
        /// <summary>
        /// While true, the control change handlers return at once, so that filling controls from
        /// the processor does not trigger redraws or write half-set values back.
        /// </summary>
        private bool controlsEventsDisabled;
        private ImageProcessor imageProcessor;
        /// <summary>
        /// Top-left position of the scaled image inside imgSource, used to convert between box and
        /// image coordinates.
        /// </summary>
        private Point imageOffset;

        /// <summary>
        /// Modifier keys from the last KeyDown or KeyUp. The step and zoom helpers read it, so the
        /// keyboard and the buttons share the same modifier behavior.
        /// </summary>
        private Keys modifiers = Keys.None;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check even when nothing
        /// has subscribed.
        /// </summary>
        public event EventHandler<ImageProcessorEventArgs> SetAsDefaultPressed = (s, e) => { };

        /// <summary>
        /// Builds the form for the given processor. Configuration mode shows OK, and every other
        /// mode shows Save and Close and turns Cancel into a back button. The image itself is
        /// loaded later, in the Load handler.
        /// </summary>
        internal ImageProcessorForm(ImageProcessor processor)
        {
            if (processor == null)
            {
                throw new ArgumentNullException("processor");
            }

            InitializeComponent();

            // Loads the stored form settings right after the designer has created the controls.
            ApplySettings();

            imageProcessor = processor;

            imgSource.Paint += ImgSourcePaint;
            imgResult.Paint += ImgResultPaint;

            imgSource.SizeMode = PictureBoxSizeMode.Zoom;
            imgResult.SizeMode = PictureBoxSizeMode.Zoom;

            Text = imageProcessor.Title;
            chkShowFace.Text = imageProcessor.ObjectName;

            // The source path label is hidden when the processor has no source file.
            if (!imageProcessor.SourceFile.IsNullOrEmpty())
            {
                lblSourePath.Text = imageProcessor.SourceFile;
            }
            else
            {
                lblSourePath.Visible = false;
            }

            // Fills the controls before any image is loaded. While the values are set,
            // controlsEventsDisabled keeps the change handlers from drawing.
            SetControlsValues();
            UpdateValuesLabels();

            bool resultMode = imageProcessor.Mode != ImageProcessorMode.Configuration;

            btnSave.Visible = btnClose.Visible = resultMode;
            btnOK.Visible = !resultMode;
            // In locked mode both the result-size button and the set-as-default button are hidden,
            // whatever the mode.
            btnSetResultSize.Visible = !ImageProcessor.LockedMode;
            btnSetAsDefault.Visible = ImageProcessor.LockedMode ? false : resultMode;
            
            // Setting these check boxes can raise their CheckedChanged handlers, which write back
            // into imageProcessor, so the processor must already be assigned here.
            chkShowFace.Checked = imageProcessor.ShowFaceRectangle;
            chkShowCenter.Checked = imageProcessor.ShowFaceCenter;

            if (resultMode)
            {
                btnCancel.Text = Resources.ImageProcessorForm_Back;
            }

            // When the form still has no location after the settings are loaded, it is centered on
            // its owner instead.
            if (Location == Point.Empty)
            {
                StartPosition = FormStartPosition.CenterParent;
            }

            imgSource.Focus();
        }

        private void ApplySettings()
        {
            ImageProcessorFormSettings settings = new ImageProcessorFormSettings(this);
            settings.Load();
        }

        private void SaveSettings()
        {
            ImageProcessorFormSettings settings = new ImageProcessorFormSettings(this);
            settings.Save();
        }

        /// <summary>
        /// Writes Point.Empty as the saved window location and persists it at once.
        /// </summary>
        public static void ResetStartPosition()
        {
            Properties.Settings.Default.ProcessingWindowLocation = Point.Empty;
            Properties.Settings.Default.Save();
        }

        public bool SkipButtonEnabled
        {
            get { return btnSkip.Visible; }
            set { btnSkip.Visible = value; }
        }

        /// <summary>
        /// Same as the single-argument constructor, but also sets the owner, which CenterParent
        /// placement relies on.
        /// </summary>
        public ImageProcessorForm(ImageProcessor processor, Form owner) : this(processor)
        {
            Owner = owner;
        }

        /// <summary>
        /// Copies the crop settings from the processor into the crop controls, and enables or
        /// disables those controls and the rectangle to match ApplyCropRectangle. The event guard
        /// is set only for the duration of the assignments.
        /// </summary>
        private void SetCropControlsValues()
        {
            controlsEventsDisabled = true;

            chkCropFrame.Checked = imageProcessor.ApplyCropRectangle;

            Control[] controls = {trackZoom, numHOffset, numVOffset, numWidthRatio, numHeightRatio, cbFrameEffect, btnFrameEffectSettings};
            foreach (var control in controls)
            {
                control.Enabled = chkCropFrame.Checked;
            }

            if (faceRectControl != null)
            {
                faceRectControl.Enabled = imageProcessor.ApplyCropRectangle;
            }

            // Assigning a value outside a TrackBar or NumericUpDown range throws
            // ArgumentOutOfRangeException, which LoadImage catches.
            trackZoom.Value = imageProcessor.Zoom;
            numVOffset.Value = imageProcessor.VerticalOffset;
            numHOffset.Value = imageProcessor.HorizontalOffset;
            numWidthRatio.Value = imageProcessor.WidthRatio;
            numHeightRatio.Value = imageProcessor.HeightRatio;
            cbFrameEffect.SelectedIndex = imageProcessor.FrameEffect;

            // The settings button is enabled only for a frame effect other than index 0.
            btnFrameEffectSettings.Enabled = imageProcessor.FrameEffect > 0;

            controlsEventsDisabled = false;

            UpdateValuesLabels();
        }

        private void SetFiltersControlsValues()
        {
            controlsEventsDisabled = true;

            trackBrightness.Value = imageProcessor.Brightness;
            trackContrast.Value = imageProcessor.Contrast;
            // The gamma track stores tenths, so a gamma of 1.5 is shown as 15. The designer limits
            // the track to 1–30, which is 0.1 to 3.0.
            trackGamma.Value = (int)Math.Round(imageProcessor.Gamma * 10f);
            trackSharpness.Value = imageProcessor.Sharpness;

            chkGrayscale.Checked = imageProcessor.ConvertToGrayscale;

            controlsEventsDisabled = false;

            UpdateValuesLabels();
        }

        /// <summary>
        /// Refreshes every control and both size labels from the processor's current state.
        /// </summary>
        private void SetControlsValues()
        {
            SetCropControlsValues();
            SetFiltersControlsValues();
            SetSourceSizeLabel();
            SetResultSizeLabel();
        }

        private void SetSourceSizeLabel()
        {
            lblSourceSize.Text = string.Format(Resources.ImageSizeLabel, imageProcessor.RealImage.Width, imageProcessor.RealImage.Height);
        }

        /// <summary>
        /// Shows the processed image size together with whether resizing is enabled. The image
        /// returned by ProcessedImage is disposed as soon as its size has been read.
        /// </summary>
        private void SetResultSizeLabel()
        {
            Size imageSize;
            using (var processedImage = imageProcessor.ProcessedImage)
                imageSize = processedImage.Size;
            string resizing = imageProcessor.ResizingEnabled ? Resources.Enabled : Resources.Disabled;

            string sizeLabel = string.Format(Resources.ImageSizeLabel, imageSize.Width, imageSize.Height);
            string resultLabel = string.Format(Resources.ImageProcessorForm_ResultSizeLabelFormat, sizeLabel, resizing);
            lblResultSize.Text = resultLabel;
        }

        /// <summary>
        /// Reverse of the two Set*ControlsValues methods. It writes every control value into the
        /// processor before the preview is rebuilt.
        /// </summary>
        private void SetImageProcessorValues()
        {
            imageProcessor.Brightness = trackBrightness.Value;
            imageProcessor.Contrast = trackContrast.Value;
            // For example, a gamma track value of 15 becomes 1.5.
            imageProcessor.Gamma = trackGamma.Value / 10.0f;
            imageProcessor.Sharpness = trackSharpness.Value;
            imageProcessor.ConvertToGrayscale = chkGrayscale.Checked;

            imageProcessor.Zoom = trackZoom.Value;
            // The offset spinners have no decimal places, so the cast to int keeps their whole
            // value.
            imageProcessor.VerticalOffset = (int)numVOffset.Value;
            imageProcessor.HorizontalOffset = (int)numHOffset.Value;
            imageProcessor.WidthRatio = numWidthRatio.Value;
            imageProcessor.HeightRatio = numHeightRatio.Value;

            imageProcessor.FrameEffect = cbFrameEffect.SelectedIndex;
        }

        private void UpdateValuesLabels()
        {
            lblBrightnessValue.Text = trackBrightness.Value.ToString();
            lblContrastValue.Text = trackContrast.Value.ToString();
            // Shows the gamma in tenths, so a track value of 15 shows as 1.5 in the current
            // culture's number format.
            lblGammaValue.Text = (trackGamma.Value / 10.0f).ToString();
            lblSharpnessValue.Text = trackSharpness.Value.ToString();
            lblZoom.Text = trackZoom.Value.ToString();
        }

        /// <summary>
        /// Rebuilds the display state from the processor's image. It scales the image to fit
        /// imgSource, builds the grayscale copy, centers the image, maps the object rectangle to
        /// display coordinates, creates the rectangle control, fills the controls and draws both
        /// views. It is also used again after a rotation.
        /// </summary>
        private void LoadImage()
        {
            Cursor.Current = Cursors.WaitCursor;

            realImage = imageProcessor.RealImage;
            // The scale is computed from the source image size and the box size, and it is used to
            // downscale both the image and the rectangles.
            scale = ResizingUtils.CalcScale(realImage.Size, imgSource.Size);
            // The previous scaled and gray images are disposed before being replaced, which
            // matters when this runs again after a rotation.
            if (image != null) image.Dispose();
            if (grayImage != null) grayImage.Dispose();
            image = realImage.Resize(scale, INTER.CV_INTER_LINEAR);

            MakeGrayscaledImage();

            imgSource.Image = grayImage;

            // The offset is half the unused margin, less two pixels. For example, a 400-pixel box
            // holding a 360-pixel image gives 40 / 2 - 2 = 18.
            int deltaX = imgSource.Width - image.Width;
            int deltaY = imgSource.Height - image.Height;

            deltaX = deltaX / 2 - 2;
            deltaY = deltaY / 2 - 2;

            imageOffset = new Point(deltaX, deltaY);

            // Maps the processor's full-resolution object rectangle down to the scaled image, then
            // shifts it into box coordinates.
            if (imageProcessor.FaceRectangle != Rectangle.Empty)
            {
                faceRectangle = ImageProcessor.TranslateRectangle(realImage.Size, image.Size, imageProcessor.FaceRectangle);
                faceRectangle.Offset(imageOffset);
            }

            if (faceRectangle != Rectangle.Empty)
            {
                faceRectControl = new ResizableRectangle(faceRectangle);
                faceRectControl.SetControl(imgSource);
                // Keeps the rectangle inside the area the scaled image covers in the box.
                faceRectControl.LimitRectangle = new Rectangle(imageOffset, new Size(image.Width, image.Height));
                faceRectControl.OnChanged += faceRect_OnChanged;

                faceRectControl.Visible = imageProcessor.ShowFaceRectangle;
            }

            // If stored settings fall outside a control's range, the processor settings are reset
            // and the controls are filled again.
            try
            {
                SetControlsValues();
            } 
            catch (ArgumentOutOfRangeException)
            {
                imageProcessor.ResetSettings();
                SetControlsValues();
            }

            UpdateValuesLabels();

            // DrawResult has to run first, because it computes the cropRectangle that
            // ImgSourceRepaint colors in.
            DrawResult();
            ImgSourceRepaint();

            Cursor.Current = Cursors.Default;
        }

        private void MakeGrayscaledImage()
        {
            // Copies the scaled image, then sets each pixel's three channels to the integer mean
            // of B, G and R. For example, 10, 20 and 31 sum to 61, which gives 20.
            grayImage = new Image<Bgr, byte>(image.Bitmap);
            for (int i = 0; i < image.Height; i++)
            {
                for (int k = 0; k < image.Width; k++)
                {
                    byte pixelB = grayImage.Data[i, k, 0];
                    byte pixelG = grayImage.Data[i, k, 1];
                    byte pixelR = grayImage.Data[i, k, 2];

                    // mean value
                    byte temp = (byte)((pixelB + pixelG + pixelR) / 3);

                    // The bytes are added as int, so a sum up to 765 does not overflow before the
                    // division.
                    grayImage.Data[i, k, 2] = grayImage.Data[i, k, 1] = grayImage.Data[i, k, 0] = temp;
                }
            }
        }

        /// <summary>
        /// Draws overlays on the source box. The crop frame is drawn red when the processor reports
        /// NotFit and green otherwise, and a yellow center mark is drawn when requested.
        /// </summary>
        private void ImgSourcePaint(object sender, PaintEventArgs e)
        {
            if (chkCropFrame.Checked)
            {
                // The crop rectangle is stored without the image offset, so a shifted copy is
                // drawn.
                var rect = cropRectangle;
                rect.Offset(imageOffset);
                var pen = imageProcessor.NotFit ? Pens.Red : Pens.Green;
                e.Graphics.DrawRectangle(pen, rect);
            }

            if (imageProcessor.ShowFaceCenter)
            {
                DrawingUtils.DrawSimpleCenter(e.Graphics, faceRectControl.Rectangle, Pens.Yellow);
            }
        }

        /// <summary>
        /// When the crop frame is on, shows the gray copy with the pixels inside cropRectangle
        /// copied back from the color image. When it is off, shows the color image unchanged.
        /// </summary>
        private void ImgSourceRepaint()
        {
            if (chkCropFrame.Checked)
            {
                var cropRect = cropRectangle;
                Image<Bgr, byte> clone = new Image<Bgr, byte>(grayImage.Bitmap);
                
                // cropRectangle is in scaled-image coordinates, the same indexing as Data[y, x],
                // so no offset is applied here.
                for (int y = cropRect.Y; y < cropRect.Bottom; y++)
                {
                    for (int x = cropRect.X; x < cropRect.Right; x++)
                    {
                        clone.Data[y, x, 0] = image.Data[y, x, 0];
                        clone.Data[y, x, 1] = image.Data[y, x, 1];
                        clone.Data[y, x, 2] = image.Data[y, x, 2];
                    }
                }

                IImage shown = imgSource.Image;
                imgSource.Image = clone;
                // Only a clone made by an earlier repaint is disposed. The shared image and
                // grayImage stay alive because they are reused.
                if (shown != image && shown != grayImage)
                {
                    shown.Dispose();
                }
            }
            else
            {
                imgSource.Image = image;
            }

            // Invalidate makes the box repaint, which also redraws the frame overlay.
            imgSource.Invalidate();
        }

        /// <summary>
        /// Central refresh. It pushes the control values into the processor, converts the
        /// rectangle's box position to full resolution, reads back the processor's crop rectangle
        /// in display terms, and replaces the preview image.
        /// </summary>
        private void DrawResult()
        {
            SetImageProcessorValues();

            // The rectangle control exists only after LoadImage has seen a non-empty object
            // rectangle. With none, the values are stored but the preview is left unchanged.
            if (faceRectangle == Rectangle.Empty)
            {
                return;
            }

            // Removes imageOffset, then scales from the displayed size up to the real image size.
            Rectangle visibleRect = faceRectControl.Rectangle;
            visibleRect.Offset(-imageOffset.X, -imageOffset.Y);
            imageProcessor.FaceRectangle = ImageProcessor.TranslateRectangle(image.Size, realImage.Size, visibleRect);

            // The processor's crop rectangle is read after FaceRectangle and the settings are
            // assigned, so it reflects the changes made just before.
            cropRectangle = ImageProcessor.TranslateRectangle(realImage.Size, image.Size, imageProcessor.CropRectangle);
            // Inflate(-2, -2) moves each edge in by two pixels, so a 100 by 80 rectangle becomes
            // 96 by 76.
            cropRectangle.Inflate(-2, -2);
            Rectangle cropRect = cropRectangle;
            cropRect.Offset(imageOffset);
            // The rectangle control gets the crop frame in box coordinates, with the offset added
            // back.
            faceRectControl.CropRectangle = cropRect;

            // The old preview is disposed after the new one is shown.
            IImage shown = imgResult.Image;
            imgResult.Image = imageProcessor.PreviewImage;
            if (shown != null)
            {
                shown.Dispose();
            }
        }

        /// <summary>
        /// Draws the center mark on the result box. The object rectangle is made relative to the
        /// crop origin, scaled from the crop size to the area where the preview is stretched inside
        /// the box, and then moved to that area's position.
        /// </summary>
        private void ImgResultPaint(object sender, PaintEventArgs e)
        {
            if (imageProcessor.ShowFaceCenter)
            {
                var rect = faceRectControl.Rectangle;
                rect.X -= cropRectangle.X;
                rect.Y -= cropRectangle.Y;

                var visibleRectangle = imgResult.Image.Size.StretchTo(imgResult.Size);
                rect = ImageProcessor.TranslateRectangle(cropRectangle.Size, visibleRectangle.Size, rect);
                rect.Offset(visibleRectangle.Location);

                DrawingUtils.DrawSimpleCenter(e.Graphics, rect, Pens.Yellow);
            }
        }

        /// <summary>
        /// Runs when the object rectangle is moved or resized. It redraws both views and updates
        /// the result size label, since the crop size can change.
        /// </summary>
        private void faceRect_OnChanged(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
            ImgSourceRepaint();
            SetResultSizeLabel();
        }

        /// <summary>
        /// Zoom track handler. It also refreshes the size label, because zoom changes the crop
        /// size.
        /// </summary>
        private void CropTrackScroll(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
            UpdateValuesLabels();
            ImgSourceRepaint();
            SetResultSizeLabel();
        }

        /// <summary>
        /// Correction tracks do not change the crop geometry, so the size label is not updated
        /// here.
        /// </summary>
        private void FiltersTrackScroll(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
            UpdateValuesLabels();
            ImgSourceRepaint();
        }

        /// <summary>
        /// Redraws when a track gains or loses mouse capture, for example when a drag ends.
        /// </summary>
        private void TrackMouseCaptureChanged(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
        }

        /// <summary>
        /// Reloads only the crop settings into the processor and controls, then redraws.
        /// </summary>
        private void BtnCropResetClick(object sender, EventArgs e)
        {
            imageProcessor.LoadCropSettings();
            SetCropControlsValues();

            DrawResult();
            ImgSourceRepaint();
        }

        /// <summary>
        /// Reloads only the correction settings into the processor and controls, then redraws.
        /// </summary>
        private void BtnImageCorrectionResetClick(object sender, EventArgs e)
        {
            imageProcessor.LoadCorrectionSettings();
            SetFiltersControlsValues();

            DrawResult();
            ImgSourceRepaint();
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            imageProcessor.ProcessingResult = ImageProcessorResult.Cancel;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Redraws after a mouse release on the source box, where the rectangle is dragged.
        /// </summary>
        private void ImgSourceMouseUp(object sender, MouseEventArgs e)
        {
            DrawResult();
        }

        private void NumRatioValueChanged(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
            ImgSourceRepaint();
            SetResultSizeLabel();
        }

        /// <summary>
        /// Switches cropping on or off and enables or disables the crop-related controls to match.
        /// </summary>
        private void ChkCropFrameCheckedChanged(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            if (faceRectControl != null)
            {
                // The processor's ApplyCropRectangle flag is set in the same statement as the
                // rectangle's Enabled state, inside this null check.
                faceRectControl.Enabled = imageProcessor.ApplyCropRectangle = chkCropFrame.Checked;
            }

            ControlUtils.EnableControls(chkCropFrame.Checked, trackZoom, numHOffset, numVOffset,
                numWidthRatio, numHeightRatio, cbFrameEffect, btnZoomIn, btnZoomOut, 
                btnOffsetLeft, btnOffsetRight, btnOffsetTop, btnOffsetBottom,
                chkShowFace, chkShowCenter);
            
            DrawResult();
            ImgSourceRepaint();
            SetResultSizeLabel();
        }

        /// <summary>
        /// The Save, Skip, Close and Cancel buttons each record a ProcessingResult before closing,
        /// which the processor's caller can read afterward.
        /// </summary>
        private void BtnSaveClick(object sender, EventArgs e)
        {
            imageProcessor.ProcessingResult = ImageProcessorResult.Save;
            Close();
        }

        /// <summary>
        /// In configuration mode, OK saves the processor settings and closes without setting a
        /// ProcessingResult.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            imageProcessor.SaveSettings();
            Close();
        }

        /// <summary>
        /// Disposes the rectangle control, both working images, both image boxes and their current
        /// images, then drops the references and saves the form settings.
        /// </summary>
        private void ImageProcessorFormFormClosing(object sender, FormClosingEventArgs e)
        {
            var disposableObjects = new IDisposable[]
            {
                faceRectControl,

                image, grayImage,

                imgResult.Image, imgResult,
                imgSource.Image, imgSource
            };

            // Disposes every object in the array through the array's Dispose extension.
            disposableObjects.Dispose();

            imageProcessor = null;

            realImage = null;
            image = null;
            grayImage = null;

            imgSource.Image = null;
            imgResult.Image = null;

            // Form settings are saved last, after the image resources are released.
            SaveSettings();
        }

        /// <summary>
        /// The image is loaded here instead of in the constructor, when the image box sizes used
        /// for scaling are known.
        /// </summary>
        private void ImageProcessorFormLoad(object sender, EventArgs e)
        {
            LoadImage();
        }

        private void BtnSkipClick(object sender, EventArgs e)
        {
            imageProcessor.ProcessingResult = ImageProcessorResult.Skip;
            Close();
        }

        private void BtnSetAsDefaultClick(object sender, EventArgs e)
        {
            SetAsDefaultPressed(this, new ImageProcessorEventArgs(imageProcessor));
        }

        private void BtnCloseClick(object sender, EventArgs e)
        {
            imageProcessor.ProcessingResult = ImageProcessorResult.CloseApp;
            Close();
        }

        /// <summary>
        /// Opens the resizing dialog with the current values. The values are copied back and the
        /// preview is redrawn only when the dialog returns OK.
        /// </summary>
        private void BtnSetResultSizeClick(object sender, EventArgs e)
        {
            var resizeOptionsForm = new ResizingOptionsForm
                                        {
                                            ResizingEnabled = imageProcessor.ResizingEnabled,
                                            EnlargeEnabled = imageProcessor.EnlargeEnabled,
                                            ResultSize = imageProcessor.ResultSize
                                        };

            using (resizeOptionsForm)
            {
                if (resizeOptionsForm.ShowDialog() == DialogResult.OK)
                {
                    imageProcessor.ResizingEnabled = resizeOptionsForm.ResizingEnabled;
                    imageProcessor.EnlargeEnabled = resizeOptionsForm.EnlargeEnabled;
                    imageProcessor.ResultSize = resizeOptionsForm.ResultSize;

                    DrawResult();
                    SetResultSizeLabel();
                }
            }
        }

        /// <summary>
        /// The settings button is enabled only when the chosen effect index is above 0.
        /// </summary>
        private void CbFrameEffectSelectedIndexChanged(object sender, EventArgs e)
        {
            if (controlsEventsDisabled) return;

            DrawResult();
            ImgSourceRepaint();
            SetResultSizeLabel();

            btnFrameEffectSettings.Enabled = imageProcessor.FrameEffect > 0;
        }

        /// <summary>
        /// Opens the modal corner settings dialog with a callback that redraws both views, and
        /// disposes the dialog after it closes.
        /// </summary>
        private void BtnFrameEffectSettingsClick(object sender, EventArgs e)
        {
            EventHandler handler = (s, args) =>
                {
                    DrawResult();
                    ImgSourceRepaint();
                };

            var roundCornersForm = new RoundCornersForm(imageProcessor, handler);
            roundCornersForm.ShowDialog();
            roundCornersForm.Dispose();
        }

        /// <summary>
        /// Returns the rectangle step in pixels. Shift gives exactly 1 and takes priority, Control
        /// gives 5% of the value, and otherwise the step is 2%. A width of 100 gives 2, or 5 with
        /// Control.
        /// </summary>
        private float GetOffsetStep(int value)
        {
            if (modifiers.HasFlag(Keys.Shift))
            {
                return 1;
            }
            if (modifiers.HasFlag(Keys.Control))
            {
                return value * LargeStep;
            }
            return value * StandardStep;
        }

        /// <summary>
        /// Moves the object rectangle by the width-based step. The vertical buttons use the height
        /// instead.
        /// </summary>
        private void btnOffsetLeft_Click(object sender, EventArgs e)
        {
            float step = GetOffsetStep(faceRectControl.Rectangle.Width);
            var offset = new PointF(-step, 0);
            faceRectControl.OffsetRectangle(offset);
        }

        private void btnOffsetRight_Click(object sender, EventArgs e)
        {
            float step = GetOffsetStep(faceRectControl.Rectangle.Width);
            var offset = new PointF(step, 0);
            faceRectControl.OffsetRectangle(offset);
        }

        private void btnOffsetTop_Click(object sender, EventArgs e)
        {
            float step = GetOffsetStep(faceRectControl.Rectangle.Height);
            var offset = new PointF(0, -step);
            faceRectControl.OffsetRectangle(offset);
        }

        private void btnOffsetBottom_Click(object sender, EventArgs e)
        {
            float step = GetOffsetStep(faceRectControl.Rectangle.Height);
            var offset = new PointF(0, step);
            faceRectControl.OffsetRectangle(offset);
        }

        /// <summary>
        /// With KeyPreview on, the form receives these keys first. The arrow, plus and minus keys
        /// reuse the button handlers, and marking them Handled keeps the focused control from
        /// acting on them as well.
        /// </summary>
        private void ImageProcessorForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Saved before dispatch, so the step and zoom helpers see the modifiers of this key
            // press.
            modifiers = e.Modifiers;

            switch (e.KeyCode)
            {
                case Keys.Left:
                    btnOffsetLeft_Click(null, null);
                    e.Handled = true;
                    break;

                case Keys.Right:
                    btnOffsetRight_Click(null, null);
                    e.Handled = true;
                    break;

                case Keys.Up:
                    btnOffsetTop_Click(null, null);
                    e.Handled = true;
                    break;

                case Keys.Down:
                    btnOffsetBottom_Click(null, null);
                    e.Handled = true;
                    break;

                case Keys.Add:
                    btnZoomIn_Click(null, null);
                    e.Handled = true;
                    break;

                case Keys.Subtract:
                    btnZoomOut_Click(null, null);
                    e.Handled = true;
                    break;

                // F2 and Ctrl+S both save, but only when the Save button is visible and enabled.
                case Keys.F2:
                    TrySave();
                    break;

                // Escape cancels only after the user answers Yes to the confirmation box.
                case Keys.Escape:
                    if (ConfirmCancellation())
                    {
                        BtnCancelClick(this, EventArgs.Empty);
                    }
                    break;

                case Keys.S :
                    if (e.Modifiers.HasFlag(Keys.Control))
                    {
                        TrySave();
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears or updates the saved modifiers when a key is released, so later button clicks use
        /// the current state.
        /// </summary>
        private void ImageProcessorForm_KeyUp(object sender, KeyEventArgs e)
        {
            modifiers = e.Modifiers;
        }

        private static bool ConfirmCancellation()
        {
            return MessageBox.Show(Resources.ConfirmProcessingCancallation, Resources.ImageProcessorForm_Confirmation,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }

        /// <summary>
        /// Goes through the Save button's state, so the keyboard cannot save in configuration mode,
        /// where Save is hidden.
        /// </summary>
        private void TrySave()
        {
            if (btnSave.Visible && btnSave.Enabled)
            {
                BtnSaveClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the zoom step: 0.05 with Control held, otherwise 0.02.
        /// </summary>
        private float GetZoomRatio()
        {
            return modifiers.HasFlag(Keys.Control) ? LargeStep : StandardStep;
        }

        /// <summary>
        /// Scales the rectangle by 1.02, or 1.05 with Control held. Zooming out uses 0.98 or 0.95,
        /// so one zoom in followed by one zoom out gives 1.02 × 0.98 = 0.9996 rather than exactly
        /// 1.
        /// </summary>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            float ratio = 1 + GetZoomRatio();
            faceRectControl.ZoomRectangle(ratio);
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            float ratio = 1 - GetZoomRatio();
            faceRectControl.ZoomRectangle(ratio);
        }

        /// <summary>
        /// Stores the visibility in the processor, shows or hides the rectangle control, and
        /// refreshes the box at once.
        /// </summary>
        private void chkShowFace_CheckedChanged(object sender, EventArgs e)
        {
            imageProcessor.ShowFaceRectangle = chkShowFace.Checked;

            if (faceRectControl != null)
            {
                faceRectControl.Visible = chkShowFace.Checked;
            }

            imgSource.Refresh();
        }

        /// <summary>
        /// Both boxes are refreshed, because each draws a center mark in its paint handler.
        /// </summary>
        private void chkShowCenter_CheckedChanged(object sender, EventArgs e)
        {
            imageProcessor.ShowFaceCenter = chkShowCenter.Checked;
            imgSource.Refresh();
            imgResult.Refresh();
        }

        /// <summary>
        /// Stores the grayscale choice and redraws the preview.
        /// </summary>
        private void chkGrayscale_CheckedChanged(object sender, EventArgs e)
        {
            imageProcessor.ConvertToGrayscale = chkGrayscale.Checked;
            DrawResult();
        }

        /// <summary>
        /// After rotating, the old rectangle control is disposed, and LoadImage rebuilds the
        /// images, offset and rectangle for the new orientation.
        /// </summary>
        private void btnRotateCCW_Click(object sender, EventArgs e)
        {
            imageProcessor.RotateCCW();
            faceRectControl.Dispose();
            LoadImage();
        }

        private void btnRotateCW_Click(object sender, EventArgs e)
        {
            imageProcessor.RotateCW();
            faceRectControl.Dispose();
            LoadImage();
        }

        /// <summary>
        /// Releases designer components along with the form. Image resources are released in the
        /// FormClosing handler.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) 
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageProcessorForm));
            this.imgSource = new Emgu.CV.UI.ImageBox();
            this.imgResult = new Emgu.CV.UI.ImageBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnSetAsDefault = new System.Windows.Forms.Button();
            this.grpSourceSize = new System.Windows.Forms.GroupBox();
            this.lblSourceSize = new System.Windows.Forms.Label();
            this.grpResultSize = new System.Windows.Forms.GroupBox();
            this.btnSetResultSize = new System.Windows.Forms.Button();
            this.lblResultSize = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.grpCropFrame = new System.Windows.Forms.GroupBox();
            this.btnFrameEffectSettings = new System.Windows.Forms.Button();
            this.cbFrameEffect = new System.Windows.Forms.ComboBox();
            this.btnCropReset = new System.Windows.Forms.Button();
            this.lblZoom = new System.Windows.Forms.Label();
            this.chkCropFrame = new System.Windows.Forms.CheckBox();
            this.numVOffset = new System.Windows.Forms.NumericUpDown();
            this.numHOffset = new System.Windows.Forms.NumericUpDown();
            this.numHeightRatio = new System.Windows.Forms.NumericUpDown();
            this.numWidthRatio = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.trackZoom = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpImageCorrection = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.trackSharpness = new System.Windows.Forms.TrackBar();
            this.trackContrast = new System.Windows.Forms.TrackBar();
            this.btnImageCorrectionReset = new System.Windows.Forms.Button();
            this.trackBrightness = new System.Windows.Forms.TrackBar();
            this.trackGamma = new System.Windows.Forms.TrackBar();
            this.lblSharpnessValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblBrightnessValue = new System.Windows.Forms.Label();
            this.lblGammaValue = new System.Windows.Forms.Label();
            this.lblContrastValue = new System.Windows.Forms.Label();
            this.btnOffsetTop = new System.Windows.Forms.Button();
            this.btnOffsetRight = new System.Windows.Forms.Button();
            this.btnOffsetLeft = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.chkShowFace = new System.Windows.Forms.CheckBox();
            this.btnOffsetBottom = new System.Windows.Forms.Button();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.chkShowCenter = new System.Windows.Forms.CheckBox();
            this.chkGrayscale = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.lblSourePath = new System.Windows.Forms.Label();
            this.btnRotateCW = new System.Windows.Forms.Button();
            this.btnRotateCCW = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.imgSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgResult)).BeginInit();
            this.grpSourceSize.SuspendLayout();
            this.grpResultSize.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpCropFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeightRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidthRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.grpImageCorrection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackSharpness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBrightness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackGamma)).BeginInit();
            this.SuspendLayout();
            // 
            // imgSource
            // 
            resources.ApplyResources(this.imgSource, "imgSource");
            this.imgSource.BackColor = System.Drawing.Color.White;
            this.imgSource.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imgSource.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgSource.FunctionalMode = Emgu.CV.UI.ImageBox.FunctionalModeOption.Minimum;
            this.imgSource.Name = "imgSource";
            this.imgSource.TabStop = false;
            this.imgSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImgSourceMouseUp);
            // 
            // imgResult
            // 
            resources.ApplyResources(this.imgResult, "imgResult");
            this.imgResult.BackColor = System.Drawing.Color.White;
            this.imgResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.imgResult.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgResult.FunctionalMode = Emgu.CV.UI.ImageBox.FunctionalModeOption.Minimum;
            this.imgResult.Name = "imgResult";
            this.imgResult.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // btnSetAsDefault
            // 
            resources.ApplyResources(this.btnSetAsDefault, "btnSetAsDefault");
            this.btnSetAsDefault.Name = "btnSetAsDefault";
            this.btnSetAsDefault.UseVisualStyleBackColor = true;
            this.btnSetAsDefault.Click += new System.EventHandler(this.BtnSetAsDefaultClick);
            // 
            // grpSourceSize
            // 
            resources.ApplyResources(this.grpSourceSize, "grpSourceSize");
            this.grpSourceSize.Controls.Add(this.lblSourceSize);
            this.grpSourceSize.Name = "grpSourceSize";
            this.grpSourceSize.TabStop = false;
            // 
            // lblSourceSize
            // 
            resources.ApplyResources(this.lblSourceSize, "lblSourceSize");
            this.lblSourceSize.Name = "lblSourceSize";
            // 
            // grpResultSize
            // 
            resources.ApplyResources(this.grpResultSize, "grpResultSize");
            this.grpResultSize.Controls.Add(this.btnSetResultSize);
            this.grpResultSize.Controls.Add(this.lblResultSize);
            this.grpResultSize.Name = "grpResultSize";
            this.grpResultSize.TabStop = false;
            // 
            // btnSetResultSize
            // 
            resources.ApplyResources(this.btnSetResultSize, "btnSetResultSize");
            this.btnSetResultSize.Name = "btnSetResultSize";
            this.btnSetResultSize.UseVisualStyleBackColor = true;
            this.btnSetResultSize.Click += new System.EventHandler(this.BtnSetResultSizeClick);
            // 
            // lblResultSize
            // 
            resources.ApplyResources(this.lblResultSize, "lblResultSize");
            this.lblResultSize.Name = "lblResultSize";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.btnClose);
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnOK);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.Controls.Add(this.btnSkip);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSaveClick);
            // 
            // btnSkip
            // 
            resources.ApplyResources(this.btnSkip, "btnSkip");
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.UseVisualStyleBackColor = true;
            this.btnSkip.Click += new System.EventHandler(this.BtnSkipClick);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.grpCropFrame);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // grpCropFrame
            // 
            resources.ApplyResources(this.grpCropFrame, "grpCropFrame");
            this.grpCropFrame.Controls.Add(this.btnFrameEffectSettings);
            this.grpCropFrame.Controls.Add(this.cbFrameEffect);
            this.grpCropFrame.Controls.Add(this.btnCropReset);
            this.grpCropFrame.Controls.Add(this.lblZoom);
            this.grpCropFrame.Controls.Add(this.chkCropFrame);
            this.grpCropFrame.Controls.Add(this.numVOffset);
            this.grpCropFrame.Controls.Add(this.numHOffset);
            this.grpCropFrame.Controls.Add(this.numHeightRatio);
            this.grpCropFrame.Controls.Add(this.numWidthRatio);
            this.grpCropFrame.Controls.Add(this.label10);
            this.grpCropFrame.Controls.Add(this.label9);
            this.grpCropFrame.Controls.Add(this.trackZoom);
            this.grpCropFrame.Controls.Add(this.label7);
            this.grpCropFrame.Controls.Add(this.label8);
            this.grpCropFrame.Controls.Add(this.label14);
            this.grpCropFrame.Controls.Add(this.label13);
            this.grpCropFrame.Controls.Add(this.label6);
            this.grpCropFrame.Controls.Add(this.label5);
            this.grpCropFrame.Name = "grpCropFrame";
            this.grpCropFrame.TabStop = false;
            // 
            // btnFrameEffectSettings
            // 
            resources.ApplyResources(this.btnFrameEffectSettings, "btnFrameEffectSettings");
            this.btnFrameEffectSettings.Name = "btnFrameEffectSettings";
            this.btnFrameEffectSettings.UseVisualStyleBackColor = true;
            this.btnFrameEffectSettings.Click += new System.EventHandler(this.BtnFrameEffectSettingsClick);
            // 
            // cbFrameEffect
            // 
            this.cbFrameEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFrameEffect.FormattingEnabled = true;
            this.cbFrameEffect.Items.AddRange(new object[] {
            resources.GetString("cbFrameEffect.Items"),
            resources.GetString("cbFrameEffect.Items1")});
            resources.ApplyResources(this.cbFrameEffect, "cbFrameEffect");
            this.cbFrameEffect.Name = "cbFrameEffect";
            this.cbFrameEffect.SelectedIndexChanged += new System.EventHandler(this.CbFrameEffectSelectedIndexChanged);
            // 
            // btnCropReset
            // 
            resources.ApplyResources(this.btnCropReset, "btnCropReset");
            this.btnCropReset.Name = "btnCropReset";
            this.btnCropReset.UseVisualStyleBackColor = true;
            this.btnCropReset.Click += new System.EventHandler(this.BtnCropResetClick);
            // 
            // lblZoom
            // 
            resources.ApplyResources(this.lblZoom, "lblZoom");
            this.lblZoom.Name = "lblZoom";
            // 
            // chkCropFrame
            // 
            resources.ApplyResources(this.chkCropFrame, "chkCropFrame");
            this.chkCropFrame.Checked = true;
            this.chkCropFrame.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCropFrame.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkCropFrame.Name = "chkCropFrame";
            this.chkCropFrame.UseVisualStyleBackColor = true;
            this.chkCropFrame.CheckedChanged += new System.EventHandler(this.ChkCropFrameCheckedChanged);
            // 
            // numVOffset
            // 
            resources.ApplyResources(this.numVOffset, "numVOffset");
            this.numVOffset.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.numVOffset.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numVOffset.Name = "numVOffset";
            this.numVOffset.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numVOffset.ValueChanged += new System.EventHandler(this.NumRatioValueChanged);
            // 
            // numHOffset
            // 
            resources.ApplyResources(this.numHOffset, "numHOffset");
            this.numHOffset.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.numHOffset.Minimum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numHOffset.Name = "numHOffset";
            this.numHOffset.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numHOffset.ValueChanged += new System.EventHandler(this.NumRatioValueChanged);
            // 
            // numHeightRatio
            // 
            resources.ApplyResources(this.numHeightRatio, "numHeightRatio");
            this.numHeightRatio.DecimalPlaces = 3;
            this.numHeightRatio.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.numHeightRatio.Name = "numHeightRatio";
            this.numHeightRatio.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHeightRatio.ValueChanged += new System.EventHandler(this.NumRatioValueChanged);
            // 
            // numWidthRatio
            // 
            resources.ApplyResources(this.numWidthRatio, "numWidthRatio");
            this.numWidthRatio.DecimalPlaces = 3;
            this.numWidthRatio.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.numWidthRatio.Name = "numWidthRatio";
            this.numWidthRatio.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numWidthRatio.ValueChanged += new System.EventHandler(this.NumRatioValueChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // trackZoom
            // 
            resources.ApplyResources(this.trackZoom, "trackZoom");
            this.trackZoom.Maximum = 100;
            this.trackZoom.Minimum = 20;
            this.trackZoom.Name = "trackZoom";
            this.trackZoom.TickFrequency = 5;
            this.trackZoom.Value = 80;
            this.trackZoom.ValueChanged += new System.EventHandler(this.CropTrackScroll);
            this.trackZoom.MouseCaptureChanged += new System.EventHandler(this.TrackMouseCaptureChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.grpImageCorrection);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // grpImageCorrection
            // 
            resources.ApplyResources(this.grpImageCorrection, "grpImageCorrection");
            this.grpImageCorrection.Controls.Add(this.chkGrayscale);
            this.grpImageCorrection.Controls.Add(this.label15);
            this.grpImageCorrection.Controls.Add(this.label1);
            this.grpImageCorrection.Controls.Add(this.label2);
            this.grpImageCorrection.Controls.Add(this.trackSharpness);
            this.grpImageCorrection.Controls.Add(this.trackContrast);
            this.grpImageCorrection.Controls.Add(this.btnImageCorrectionReset);
            this.grpImageCorrection.Controls.Add(this.trackBrightness);
            this.grpImageCorrection.Controls.Add(this.trackGamma);
            this.grpImageCorrection.Controls.Add(this.lblSharpnessValue);
            this.grpImageCorrection.Controls.Add(this.label3);
            this.grpImageCorrection.Controls.Add(this.label4);
            this.grpImageCorrection.Controls.Add(this.lblBrightnessValue);
            this.grpImageCorrection.Controls.Add(this.lblGammaValue);
            this.grpImageCorrection.Controls.Add(this.lblContrastValue);
            this.grpImageCorrection.Name = "grpImageCorrection";
            this.grpImageCorrection.TabStop = false;
            // 
            // chkGrayscale
            // 
            resources.ApplyResources(this.chkGrayscale, "chkGrayscale");
            this.chkGrayscale.Name = "chkGrayscale";
            this.chkGrayscale.UseVisualStyleBackColor = true;
            this.chkGrayscale.CheckedChanged += new System.EventHandler(this.chkGrayscale_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // trackSharpness
            // 
            resources.ApplyResources(this.trackSharpness, "trackSharpness");
            this.trackSharpness.LargeChange = 1;
            this.trackSharpness.Maximum = 4;
            this.trackSharpness.Name = "trackSharpness";
            this.trackSharpness.ValueChanged += new System.EventHandler(this.FiltersTrackScroll);
            this.trackSharpness.MouseCaptureChanged += new System.EventHandler(this.TrackMouseCaptureChanged);
            // 
            // trackContrast
            // 
            resources.ApplyResources(this.trackContrast, "trackContrast");
            this.trackContrast.Maximum = 100;
            this.trackContrast.Minimum = -100;
            this.trackContrast.Name = "trackContrast";
            this.trackContrast.TickFrequency = 10;
            this.trackContrast.Value = 100;
            this.trackContrast.ValueChanged += new System.EventHandler(this.FiltersTrackScroll);
            this.trackContrast.MouseCaptureChanged += new System.EventHandler(this.TrackMouseCaptureChanged);
            // 
            // btnImageCorrectionReset
            // 
            resources.ApplyResources(this.btnImageCorrectionReset, "btnImageCorrectionReset");
            this.btnImageCorrectionReset.Name = "btnImageCorrectionReset";
            this.btnImageCorrectionReset.UseVisualStyleBackColor = true;
            this.btnImageCorrectionReset.Click += new System.EventHandler(this.BtnImageCorrectionResetClick);
            // 
            // trackBrightness
            // 
            resources.ApplyResources(this.trackBrightness, "trackBrightness");
            this.trackBrightness.BackColor = System.Drawing.SystemColors.Control;
            this.trackBrightness.Maximum = 100;
            this.trackBrightness.Minimum = -100;
            this.trackBrightness.Name = "trackBrightness";
            this.trackBrightness.TickFrequency = 10;
            this.trackBrightness.Value = 100;
            this.trackBrightness.ValueChanged += new System.EventHandler(this.FiltersTrackScroll);
            this.trackBrightness.MouseCaptureChanged += new System.EventHandler(this.TrackMouseCaptureChanged);
            // 
            // trackGamma
            // 
            resources.ApplyResources(this.trackGamma, "trackGamma");
            this.trackGamma.LargeChange = 2;
            this.trackGamma.Maximum = 30;
            this.trackGamma.Minimum = 1;
            this.trackGamma.Name = "trackGamma";
            this.trackGamma.Value = 10;
            this.trackGamma.ValueChanged += new System.EventHandler(this.FiltersTrackScroll);
            this.trackGamma.MouseCaptureChanged += new System.EventHandler(this.TrackMouseCaptureChanged);
            // 
            // lblSharpnessValue
            // 
            resources.ApplyResources(this.lblSharpnessValue, "lblSharpnessValue");
            this.lblSharpnessValue.Name = "lblSharpnessValue";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblBrightnessValue
            // 
            resources.ApplyResources(this.lblBrightnessValue, "lblBrightnessValue");
            this.lblBrightnessValue.Name = "lblBrightnessValue";
            // 
            // lblGammaValue
            // 
            resources.ApplyResources(this.lblGammaValue, "lblGammaValue");
            this.lblGammaValue.Name = "lblGammaValue";
            // 
            // lblContrastValue
            // 
            resources.ApplyResources(this.lblContrastValue, "lblContrastValue");
            this.lblContrastValue.Name = "lblContrastValue";
            // 
            // btnOffsetTop
            // 
            resources.ApplyResources(this.btnOffsetTop, "btnOffsetTop");
            this.btnOffsetTop.Name = "btnOffsetTop";
            this.btnOffsetTop.UseVisualStyleBackColor = true;
            this.btnOffsetTop.Click += new System.EventHandler(this.btnOffsetTop_Click);
            // 
            // btnOffsetRight
            // 
            resources.ApplyResources(this.btnOffsetRight, "btnOffsetRight");
            this.btnOffsetRight.Name = "btnOffsetRight";
            this.btnOffsetRight.UseVisualStyleBackColor = true;
            this.btnOffsetRight.Click += new System.EventHandler(this.btnOffsetRight_Click);
            // 
            // btnOffsetLeft
            // 
            resources.ApplyResources(this.btnOffsetLeft, "btnOffsetLeft");
            this.btnOffsetLeft.Name = "btnOffsetLeft";
            this.btnOffsetLeft.UseVisualStyleBackColor = true;
            this.btnOffsetLeft.Click += new System.EventHandler(this.btnOffsetLeft_Click);
            // 
            // btnZoomOut
            // 
            resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // chkShowFace
            // 
            resources.ApplyResources(this.chkShowFace, "chkShowFace");
            this.chkShowFace.Checked = true;
            this.chkShowFace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowFace.Name = "chkShowFace";
            this.chkShowFace.UseVisualStyleBackColor = true;
            this.chkShowFace.CheckedChanged += new System.EventHandler(this.chkShowFace_CheckedChanged);
            // 
            // btnOffsetBottom
            // 
            resources.ApplyResources(this.btnOffsetBottom, "btnOffsetBottom");
            this.btnOffsetBottom.Name = "btnOffsetBottom";
            this.btnOffsetBottom.UseVisualStyleBackColor = true;
            this.btnOffsetBottom.Click += new System.EventHandler(this.btnOffsetBottom_Click);
            // 
            // btnZoomIn
            // 
            resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // chkShowCenter
            // 
            resources.ApplyResources(this.chkShowCenter, "chkShowCenter");
            this.chkShowCenter.Name = "chkShowCenter";
            this.chkShowCenter.UseVisualStyleBackColor = true;
            this.chkShowCenter.CheckedChanged += new System.EventHandler(this.chkShowCenter_CheckedChanged);
            // 
            // lblSourePath
            // 
            resources.ApplyResources(this.lblSourePath, "lblSourePath");
            this.lblSourePath.Name = "lblSourePath";
            // 
            // btnRotateCW
            // 
            resources.ApplyResources(this.btnRotateCW, "btnRotateCW");
            this.btnRotateCW.Name = "btnRotateCW";
            this.btnRotateCW.UseVisualStyleBackColor = true;
            this.btnRotateCW.Click += new System.EventHandler(this.btnRotateCW_Click);
            // 
            // btnRotateCCW
            // 
            resources.ApplyResources(this.btnRotateCCW, "btnRotateCCW");
            this.btnRotateCCW.Name = "btnRotateCCW";
            this.btnRotateCCW.UseVisualStyleBackColor = true;
            this.btnRotateCCW.Click += new System.EventHandler(this.btnRotateCCW_Click);
            // 
            // ImageProcessorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnRotateCW);
            this.Controls.Add(this.btnRotateCCW);
            this.Controls.Add(this.lblSourePath);
            this.Controls.Add(this.chkShowCenter);
            this.Controls.Add(this.chkShowFace);
            this.Controls.Add(this.btnZoomOut);
            this.Controls.Add(this.btnOffsetLeft);
            this.Controls.Add(this.btnOffsetRight);
            this.Controls.Add(this.btnOffsetTop);
            this.Controls.Add(this.btnOffsetBottom);
            this.Controls.Add(this.btnZoomIn);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.grpResultSize);
            this.Controls.Add(this.grpSourceSize);
            this.Controls.Add(this.btnSetAsDefault);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.imgResult);
            this.Controls.Add(this.imgSource);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "ImageProcessorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageProcessorFormFormClosing);
            this.Load += new System.EventHandler(this.ImageProcessorFormLoad);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ImageProcessorForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ImageProcessorForm_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.imgSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgResult)).EndInit();
            this.grpSourceSize.ResumeLayout(false);
            this.grpSourceSize.PerformLayout();
            this.grpResultSize.ResumeLayout(false);
            this.grpResultSize.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grpCropFrame.ResumeLayout(false);
            this.grpCropFrame.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeightRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidthRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.grpImageCorrection.ResumeLayout(false);
            this.grpImageCorrection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackSharpness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBrightness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackGamma)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Emgu.CV.UI.ImageBox imgSource;
        private Emgu.CV.UI.ImageBox imgResult;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnSetAsDefault;
        private System.Windows.Forms.GroupBox grpSourceSize;
        private System.Windows.Forms.GroupBox grpResultSize;
        private System.Windows.Forms.Label lblSourceSize;
        private System.Windows.Forms.Label lblResultSize;
        private System.Windows.Forms.Button btnSetResultSize;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox grpCropFrame;
        private System.Windows.Forms.Button btnFrameEffectSettings;
        private System.Windows.Forms.ComboBox cbFrameEffect;
        private System.Windows.Forms.Button btnCropReset;
        private System.Windows.Forms.Label lblZoom;
        private System.Windows.Forms.CheckBox chkCropFrame;
        private System.Windows.Forms.NumericUpDown numVOffset;
        private System.Windows.Forms.NumericUpDown numHOffset;
        private System.Windows.Forms.NumericUpDown numHeightRatio;
        private System.Windows.Forms.NumericUpDown numWidthRatio;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Zoom track limited to 20–100 in the designer, with a default of 80.
        /// </summary>
        private System.Windows.Forms.TrackBar trackZoom;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox grpImageCorrection;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TrackBar trackSharpness;
        private System.Windows.Forms.TrackBar trackContrast;
        private System.Windows.Forms.Button btnImageCorrectionReset;
        private System.Windows.Forms.TrackBar trackBrightness;
        /// <summary>
        /// Gamma in tenths, with a range of 1–30 and a default of 10.
        /// </summary>
        private System.Windows.Forms.TrackBar trackGamma;
        private System.Windows.Forms.Label lblSharpnessValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblBrightnessValue;
        private System.Windows.Forms.Label lblGammaValue;
        private System.Windows.Forms.Label lblContrastValue;
        private System.Windows.Forms.Button btnOffsetTop;
        private System.Windows.Forms.Button btnOffsetRight;
        private System.Windows.Forms.Button btnOffsetLeft;
        private System.Windows.Forms.Button btnZoomOut;
        private System.Windows.Forms.CheckBox chkShowFace;
        private System.Windows.Forms.Button btnOffsetBottom;
        private System.Windows.Forms.Button btnZoomIn;
        private System.Windows.Forms.CheckBox chkShowCenter;
        private System.Windows.Forms.CheckBox chkGrayscale;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblSourePath;
        private System.Windows.Forms.Button btnRotateCW;
        private System.Windows.Forms.Button btnRotateCCW;

        /// <summary>
        /// Explicit ISaveableForm members forward to the form's own window state, location and
        /// size.
        /// </summary>
        FormWindowState ISaveableForm.WindowState
        {
            get { return WindowState; }
            set { WindowState = value; }
        }

        Point ISaveableForm.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        Size ISaveableForm.Size
        {
            get { return Size; }
            set { Size = value; }
        }
    }
}
