/*
 * Copies image metadata from a source file and writes it back into a file after that file's pixels
 * have been changed. LoadTags must run first. It records the source path and container codec and
 * clones the first frame's metadata. RestoreTags re-encodes the target's first frame with that
 * metadata into memory, then overwrites the file. Debug builds also keep a text dump of the loaded
 * tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageProcessorModule
{
    /// <summary>
    /// Class is saving metadata tags from source image and saving it to the modified image.
    /// </summary>
    public class ImageMetadataContainer
    {
        private string sourcefileName;
        /// <summary>
        /// Stays Guid.Empty when the source had no frame metadata.
        /// </summary>
        private Guid sourceCodec;
        private BitmapMetadata metadata;
        private string metadataText;

        public void LoadTags(string fileName)
        {
            sourcefileName = fileName;
            metadata = LoadImageMetadata(fileName, out sourceCodec);
            SaveMetadataText();
        }

        private static BitmapMetadata LoadImageMetadata(string fileName, out Guid codec)
        {
            codec = Guid.Empty;
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var bitmapDecoder = BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                if (bitmapDecoder.Frames.Count > 0 && bitmapDecoder.Frames[0].Metadata != null)
                {
                    codec = bitmapDecoder.CodecInfo.ContainerFormat;
                    // Cloned so the metadata remains usable after the file stream is closed.
                    return bitmapDecoder.Frames[0].Metadata.Clone() as BitmapMetadata;
                }
                return null;
            }
        }

        /// <summary>
        /// Only for debug purpose. Use conditional compilation.
        /// </summary>
        [Conditional("DEBUG")]
        private void SaveMetadataText()
        {
            metadataText = GetMetadataText(metadata);
        }

        /// <summary>
        /// Only for debug purpose. Use conditional compilation.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifySavedMetadata(string fileName)
        {
        }

        private static string GetMetadataText(ImageMetadata metadata)
        {
            using (var writer = new StringWriter())
            {
                PrintMetadata(metadata, "", writer);
                return writer.ToString();
            }
        }

        public void PrintMetadata()
        {
            PrintMetadata(metadata, "", Console.Out);
        }

        /// <summary>
        /// Writes each tag as full path, own query and value, recursing into nested metadata blocks
        /// with the path prefix extended. A tag whose read throws prints the exception message
        /// instead of a value.
        /// </summary>
        private static void PrintMetadata(ImageMetadata metadata, string fullQuery, TextWriter writer)
        {
            var imageMetadata = metadata as BitmapMetadata;
            if (imageMetadata == null)
                return;
            
            foreach (var query in imageMetadata)
            {
                var itemFullQuery = fullQuery + query;
                object metadataObj;
                try
                {
                    metadataObj = imageMetadata.GetQuery(query);
                }
                catch (Exception ex)
                {
                    metadataObj = ex.Message;
                }
                
                writer.WriteLine("{0}, {1}, {2}", itemFullQuery, query, metadataObj);
                var bitmapMetadata = metadataObj as BitmapMetadata;
                if (bitmapMetadata != null)
                {
                    PrintMetadata(bitmapMetadata, itemFullQuery, writer);
                }
            }
        }

        public void RestoreTags()
        {
            RestoreTags(sourcefileName);
        }
        
        public void RestoreTags(string fileName)
        {
            // Nothing to write when LoadTags found no metadata or was never called; this also
            // keeps sourcefileName from being used while null.
            if (metadata == null || !metadata.Any())
                return;

            using (var bitmapDecoderMemory = new MemoryStream())
            {
                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // With BitmapCacheOption.None pixels are read lazily, so encoding must finish
                    // inside this using block while the file is still open.
                    var bitmapDecoder = BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.None);
                    if (bitmapDecoder.Frames.Count > 0)
                    {
                        var bitmapFrame = bitmapDecoder.Frames[0];
                        var taggedFrame = BitmapFrame.Create(bitmapFrame, bitmapFrame.Thumbnail, metadata, bitmapFrame.ColorContexts);

                        // A case-insensitive path match reuses the source's codec; any other file
                        // keeps its own container format.
                        var codec = sourcefileName.Equals(fileName, StringComparison.CurrentCultureIgnoreCase)
                                        ? sourceCodec
                                        : bitmapDecoder.CodecInfo.ContainerFormat;
                     
                        var bitmapEncoder = BitmapEncoder.Create(codec);
                        bitmapEncoder.Frames.Add(taggedFrame);
                        bitmapEncoder.Save(bitmapDecoderMemory);
                    }
                }

                // The file is rewritten only after the read stream is closed, because it was
                // opened with FileShare.None; FileMode.Create truncates before the copy.
                using (var outStreamForWrite = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    // Rewind the buffer, which Save left positioned at its end.
                    bitmapDecoderMemory.Seek(0, SeekOrigin.Begin);
                    bitmapDecoderMemory.CopyTo(outStreamForWrite);
                }
            }

            VerifySavedMetadata(fileName);
        }
    }
}
