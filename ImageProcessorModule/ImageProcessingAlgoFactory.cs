/*
 * Chooses the image processing algorithm named in the ImageProcessingType setting from a fixed
 * list built once in the static constructor. IDImageProcessing is always in the list.
 * ObjectImageProcessing is added only when AppInfo.IsCapture is set.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Mars.Common;
using ImageProcessorModule.Properties;

namespace ImageProcessorModule
{
    internal class ImageProcessingAlgoFactory
    {
        static readonly IImageProcessingAlgorithm defaultAlgorithm;
        static readonly IImageProcessingAlgorithm[] knownAlgorithms;

        static ImageProcessingAlgoFactory()
        {
            // Separate fallback instance, returned when no listed algorithm matches the setting.
            defaultAlgorithm = new IDImageProcessing();
            var algorithms = new List<IImageProcessingAlgorithm>
            {
                new IDImageProcessing(),
            };

            if (AppInfo.IsCapture)
            {
                algorithms.Add(new ObjectImageProcessing());
            }
            knownAlgorithms = algorithms.ToArray();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static IImageProcessingAlgorithm Create()
        {
            // Ordinal, case-sensitive name match; instances are shared across calls, not created
            // anew.
            var algorithm = knownAlgorithms.FirstOrDefault(
                f => f.Name == Settings.Default.ImageProcessingType);
            return algorithm ?? defaultAlgorithm;
        }
    }
}
