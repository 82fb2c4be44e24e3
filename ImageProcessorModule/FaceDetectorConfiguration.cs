/*
 * Holds face-detector settings: an XML file path, scale factor, neighbor count and minimum size.
 * Each accessor locks the instance, so single reads and writes are serialized, but reading several
 * properties in a row is not one atomic step.
 */
namespace ImageProcessorModule
{
    public class FaceDetectorConfiguration
    {
        private string xmlFilePath;
        private double scaleFactor;
        private int minNeighbors;
        private double minSize;

        public string XmlFilePath { get { lock (this) { return this.xmlFilePath; } } set { lock (this) { this.xmlFilePath = value; } } }
        public double ScaleFactor { get { lock (this) { return this.scaleFactor; } } set { lock (this) { this.scaleFactor = value; } } }
        public int MinNeighbors { get { lock (this) { return this.minNeighbors; } } set { lock (this) { this.minNeighbors = value; } } }
        public double MinSize { get { lock (this) { return this.minSize; } } set { lock (this) { this.minSize = value; } } }

        /// <summary>
        /// XmlFilePath is left null until a caller assigns it.
        /// </summary>
        public FaceDetectorConfiguration()
        {
            this.scaleFactor = 1.1;
            this.minNeighbors = 1;
            this.minSize = 0.1;
        }
    }
}
