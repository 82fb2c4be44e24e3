/*
 * Event data carrying an ImageProcessor reference, which is set once in the constructor; its
 * private setter leaves handlers read-only access.
 */
using System;

namespace ImageProcessorModule
{
    public class ImageProcessorEventArgs:EventArgs
    {
        private ImageProcessor imageProcessor;

        public ImageProcessor ImageProcessor { get { return this.imageProcessor; } private set { this.imageProcessor = value; } }

        public ImageProcessorEventArgs(ImageProcessor imageProcessor)
        {
            this.ImageProcessor = imageProcessor;
        }
    }
}
