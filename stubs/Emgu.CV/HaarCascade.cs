// Managed stand-in for Emgu CV, written for quariVia (not Emgu's code).
// A Viola-Jones detector: reads OpenCV's cascade XML (new format, HAAR features, stumps or trees) and
// scans it over a gray image the way OpenCV's cvHaarDetectObjects does (scaled features, variance
// normalisation, rectangle grouping).

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Emgu.CV.Structure;

namespace Emgu.CV
{
    /// <summary>
    /// A boosted Haar feature cascade loaded from an OpenCV cascade XML file.
    /// </summary>
    public class HaarCascade
    {
        #region Fields

        private const double ThresholdEps = 1e-5;
        private const double GroupEps = 0.2;

        private readonly int windowWidth;
        private readonly int windowHeight;

        // Stage s uses the trees stageTrees[s] .. stageTrees[s + 1] - 1.
        private readonly int[] stageTrees;
        private readonly double[] stageThresholds;

        // Tree t starts at node treeNodes[t] and leaf treeLeaves[t]. Nodes are stored as 4 numbers
        // (left, right, feature, threshold); a child index <= 0 means leaf -index.
        private readonly int[] treeNodes;
        private readonly int[] treeLeaves;
        private readonly double[] nodes;
        private readonly double[] leafValues;

        // Feature f uses the rectangles featureRects[f] .. featureRects[f + 1] - 1, stored as 5 numbers (x, y, w, h, weight).
        private readonly int[] featureRects;
        private readonly double[] rects;

        #endregion

        #region Loading

        /// <summary>
        /// Loads the cascade from an OpenCV cascade XML file.
        /// </summary>
        public HaarCascade(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Haar cascade file not found.", fileName);

            var doc = new XmlDocument();
            doc.Load(fileName);
            XmlNode cascade = doc.SelectSingleNode("/opencv_storage/cascade[@type_id='opencv-cascade-classifier']");
            if (cascade == null || Text(cascade, "stageType") != "BOOST" || Text(cascade, "featureType") != "HAAR")
                throw new NotSupportedException(fileName + " is not an OpenCV cascade of the new format with BOOST stages and HAAR features.");

            windowWidth = (int)Numbers(cascade, "width")[0];
            windowHeight = (int)Numbers(cascade, "height")[0];

            var stages = new List<int> { 0 };
            var stageThr = new List<double>();
            var trees = new List<int>();
            var leavesStart = new List<int>();
            var nodeList = new List<double>();
            var leaves = new List<double>();
            foreach (XmlNode stage in cascade.SelectNodes("stages/_"))
            {
                stageThr.Add(Numbers(stage, "stageThreshold")[0] - ThresholdEps);
                foreach (XmlNode weak in stage.SelectNodes("weakClassifiers/_"))
                {
                    trees.Add(nodeList.Count / 4);
                    leavesStart.Add(leaves.Count);
                    nodeList.AddRange(Numbers(weak, "internalNodes"));
                    leaves.AddRange(Numbers(weak, "leafValues"));
                }
                stages.Add(trees.Count);
            }

            var featureList = new List<int> { 0 };
            var rectList = new List<double>();
            foreach (XmlNode f in cascade.SelectNodes("features/_"))
            {
                XmlNode tilted = f.SelectSingleNode("tilted");
                // A tilted feature makes this constructor throw, unlike OpenCV's Haar detector,
                // which evaluates tilted features on a rotated integral image.
                if (tilted != null && tilted.InnerText.Trim() != "0")
                    throw new NotSupportedException(fileName + " has tilted Haar features, which this detector does not support.");
                foreach (XmlNode r in f.SelectNodes("rects/_"))
                    rectList.AddRange(Numbers(r, "."));
                featureList.Add(rectList.Count / 5);
            }
            if (stageThr.Count == 0 || featureList.Count == 1 || nodeList.Count % 4 != 0 || rectList.Count % 5 != 0)
                throw new NotSupportedException(fileName + " has no stages, no features or malformed nodes or rectangles.");

            stageTrees = stages.ToArray();
            stageThresholds = stageThr.ToArray();
            treeNodes = trees.ToArray();
            treeLeaves = leavesStart.ToArray();
            nodes = nodeList.ToArray();
            leafValues = leaves.ToArray();
            featureRects = featureList.ToArray();
            rects = rectList.ToArray();
        }

        private static string Text(XmlNode parent, string name)
        {
            XmlNode node = parent.SelectSingleNode(name);
            return node == null ? null : node.InnerText.Trim();
        }

        private static double[] Numbers(XmlNode parent, string name)
        {
            string text = Text(parent, name);
            if (text == null)
                throw new NotSupportedException("Cascade element <" + name + "> is missing.");
            string[] parts = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                values[i] = double.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return values;
        }

        #endregion

        #region Detection

        /// <summary>The cascade's features scaled to one window size, as offsets into the integral image.</summary>
        private sealed class Scaled
        {
            public int[] Offset, Width, Height;
            public double[] Weight;
            public int NormOffset, NormWidth, NormHeight;
            public double InvNormArea;
        }

        /// <summary>
        /// Finds the objects in a gray image ([rows, cols, 1]); windows grow by scaleFactor from the cascade size.
        /// </summary>
        internal MCvAvgComp[] Detect(byte[,,] gray, double scaleFactor, int minNeighbors, Size minSize)
        {
            int rows = gray.GetLength(0), cols = gray.GetLength(1), stride = cols + 1;
            var sum = new int[(rows + 1) * stride];
            var sqsum = new double[(rows + 1) * stride];
            for (int y = 0; y < rows; y++)
            {
                int rowSum = 0;
                double rowSq = 0;
                for (int x = 0; x < cols; x++)
                {
                    int v = gray[y, x, 0];
                    rowSum += v;
                    rowSq += v * v;
                    int i = (y + 1) * stride + x + 1;
                    sum[i] = sum[i - stride] + rowSum;
                    sqsum[i] = sqsum[i - stride] + rowSq;
                }
            }

            var found = new List<Rectangle>();
            for (double factor = 1; factor * windowWidth < cols - 10 && factor * windowHeight < rows - 10; factor *= scaleFactor)
            {
                int winW = Round(windowWidth * factor), winH = Round(windowHeight * factor);
                if (winW < minSize.Width || winH < minSize.Height)
                    continue;
                Scaled sc = ScaleTo(factor, stride);
                double step = Math.Max(2.0, factor);
                int endX = Round((cols - winW) / step), endY = Round((rows - winH) / step);
                for (int iy = 0; iy < endY; iy++)
                {
                    int y = Round(iy * step), ixStep = 1;
                    for (int ix = 0; ix < endX; ix += ixStep)
                    {
                        int x = Round(ix * step);
                        int result = x + winW > cols || y + winH > rows ? -1 : Run(sum, sqsum, y * stride + x, sc);
                        if (result > 0)
                            found.Add(new Rectangle(x, y, winW, winH));
                        ixStep = result != 0 ? 1 : 2;
                    }
                }
            }
            return Group(found, minNeighbors);
        }

        private Scaled ScaleTo(double factor, int stride)
        {
            int n = rects.Length / 5;
            var sc = new Scaled { Offset = new int[n], Width = new int[n], Height = new int[n], Weight = new double[n] };
            int normX = Round(factor), normW = Round((windowWidth - 2) * factor), normH = Round((windowHeight - 2) * factor);
            sc.NormOffset = normX * stride + normX;
            sc.NormWidth = normW;
            sc.NormHeight = normH * stride;
            sc.InvNormArea = 1.0 / (normW * normH);
            for (int f = 0; f + 1 < featureRects.Length; f++)
            {
                int first = featureRects[f], area0 = 1;
                double others = 0;
                for (int r = first; r < featureRects[f + 1]; r++)
                {
                    int x = Round(rects[r * 5] * factor), y = Round(rects[r * 5 + 1] * factor);
                    int w = Round(rects[r * 5 + 2] * factor), h = Round(rects[r * 5 + 3] * factor);
                    sc.Offset[r] = y * stride + x;
                    sc.Width[r] = w;
                    sc.Height[r] = h * stride;
                    sc.Weight[r] = rects[r * 5 + 4] * sc.InvNormArea;
                    if (r == first)
                        area0 = w * h;
                    else
                        others += sc.Weight[r] * w * h;
                }
                // The first (negative) rectangle balances the others exactly at this scale.
                sc.Weight[first] = -others / area0;
            }
            return sc;
        }

        /// <summary>Runs the cascade on the window at integral offset p: 1 if it passes, else -(failed stage).</summary>
        private int Run(int[] sum, double[] sqsum, int p, Scaled sc)
        {
            int a = p + sc.NormOffset, b = a + sc.NormWidth, c = a + sc.NormHeight, d = c + sc.NormWidth;
            double mean = (sum[a] - sum[b] - sum[c] + sum[d]) * sc.InvNormArea;
            double variance = (sqsum[a] - sqsum[b] - sqsum[c] + sqsum[d]) * sc.InvNormArea - mean * mean;
            double stdDev = variance >= 0 ? Math.Sqrt(variance) : 1;
            int[] offset = sc.Offset, width = sc.Width, height = sc.Height;
            double[] weight = sc.Weight;

            for (int s = 0; s < stageThresholds.Length; s++)
            {
                double stageSum = 0;
                for (int t = stageTrees[s]; t < stageTrees[s + 1]; t++)
                {
                    int idx = 0;
                    do
                    {
                        int node = (treeNodes[t] + idx) * 4, f = (int)nodes[node + 2];
                        double value = 0;
                        for (int r = featureRects[f]; r < featureRects[f + 1]; r++)
                        {
                            int o = p + offset[r], w = width[r], h = height[r];
                            value += weight[r] * (sum[o] - sum[o + w] - sum[o + h] + sum[o + h + w]);
                        }
                        idx = (int)(value < nodes[node + 3] * stdDev ? nodes[node] : nodes[node + 1]);
                    }
                    while (idx > 0);
                    stageSum += leafValues[treeLeaves[t] - idx];
                }
                if (stageSum < stageThresholds[s])
                    return -s;
            }
            return 1;
        }

        private static int Round(double v)
        {
            return (int)Math.Round(v);
        }

        #endregion

        #region Grouping

        /// <summary>
        /// OpenCV's groupRectangles: clusters similar rectangles, drops clusters of at most minNeighbors members,
        /// averages the rest and removes small clusters lying inside a bigger, stronger one.
        /// </summary>
        private static MCvAvgComp[] Group(List<Rectangle> rects, int minNeighbors)
        {
            int n = rects.Count;
            if (minNeighbors <= 0)
            {
                var all = new MCvAvgComp[n];
                for (int i = 0; i < n; i++)
                    all[i] = new MCvAvgComp { rect = rects[i] };
                return all;
            }

            var parent = new int[n];
            for (int i = 0; i < n; i++)
            {
                parent[i] = i;
                for (int j = 0; j < i; j++)
                {
                    if (Similar(rects[i], rects[j]))
                    {
                        int ri = Root(parent, i), rj = Root(parent, j);
                        if (ri != rj)
                            parent[ri] = rj;
                    }
                }
            }

            var classOfRoot = new Dictionary<int, int>();
            var totals = new List<long[]>();
            for (int i = 0; i < n; i++)
            {
                int root = Root(parent, i), cls;
                if (!classOfRoot.TryGetValue(root, out cls))
                {
                    cls = totals.Count;
                    classOfRoot.Add(root, cls);
                    totals.Add(new long[5]);
                }
                long[] t = totals[cls];
                t[0] += rects[i].X;
                t[1] += rects[i].Y;
                t[2] += rects[i].Width;
                t[3] += rects[i].Height;
                t[4]++;
            }

            int classes = totals.Count;
            var avg = new Rectangle[classes];
            var count = new int[classes];
            for (int k = 0; k < classes; k++)
            {
                long[] t = totals[k];
                count[k] = (int)t[4];
                avg[k] = new Rectangle(Round((double)t[0] / t[4]), Round((double)t[1] / t[4]), Round((double)t[2] / t[4]), Round((double)t[3] / t[4]));
            }

            var result = new List<MCvAvgComp>();
            for (int i = 0; i < classes; i++)
            {
                if (count[i] <= minNeighbors)
                    continue;
                Rectangle r1 = avg[i];
                bool inside = false;
                for (int j = 0; j < classes && !inside; j++)
                {
                    if (j == i || count[j] <= minNeighbors)
                        continue;
                    Rectangle r2 = avg[j];
                    int dx = Round(r2.Width * GroupEps), dy = Round(r2.Height * GroupEps);
                    inside = r1.X >= r2.X - dx && r1.Y >= r2.Y - dy &&
                        r1.Right <= r2.Right + dx && r1.Bottom <= r2.Bottom + dy &&
                        (count[j] > Math.Max(3, count[i]) || count[i] < 3);
                }
                if (!inside)
                    result.Add(new MCvAvgComp { rect = r1 });
            }
            return result.ToArray();
        }

        private static bool Similar(Rectangle r1, Rectangle r2)
        {
            double delta = GroupEps * (Math.Min(r1.Width, r2.Width) + Math.Min(r1.Height, r2.Height)) * 0.5;
            return Math.Abs(r1.X - r2.X) <= delta && Math.Abs(r1.Y - r2.Y) <= delta &&
                Math.Abs(r1.Right - r2.Right) <= delta && Math.Abs(r1.Bottom - r2.Bottom) <= delta;
        }

        private static int Root(int[] parent, int i)
        {
            while (parent[i] != i)
                i = parent[i] = parent[parent[i]];
            return i;
        }

        #endregion
    }
}
