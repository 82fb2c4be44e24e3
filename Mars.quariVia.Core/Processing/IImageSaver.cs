/*
 * Saves an image with its metadata property items, returning whether saving succeeded and the
 * written file path through an out parameter.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Mars.Common;

namespace Mars.quariVia.Core.Processing
{
    public interface IImageSaver : IService
    {
        bool Save(Image image, IEnumerable<PropertyItem> propertyItems, out string filePath);
    }
}
