// Stand-in for WPF imaging (PresentationCore), written for quariVia: Mono has no WPF, and WPF isn't rebuilt.
// It holds only the types and members that ImageMetadataContainer names. The decoder keeps the image's bytes
// and finds no metadata, so images are converted without carrying their tags over; the encoder writes the
// frame's bytes back unchanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace System.Windows.Media
{
    /// <summary>
    /// Metadata of an image.
    /// </summary>
    public abstract class ImageMetadata
    {
        public abstract ImageMetadata Clone();
    }

    /// <summary>
    /// A colour profile of an image frame.
    /// </summary>
    public class ColorContext
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCreateOptions
    {
        None,
        PreservePixelFormat
    }

    public enum BitmapCacheOption
    {
        Default,
        OnLoad,
        None
    }

    /// <summary>
    /// Metadata queries of a frame; the stand-in's decoder finds none.
    /// </summary>
    public class BitmapMetadata : ImageMetadata, IEnumerable<string>
    {
        public object GetQuery(string query)
        {
            return null;
        }

        public override ImageMetadata Clone()
        {
            return new BitmapMetadata();
        }

        public IEnumerator<string> GetEnumerator()
        {
            return new List<string>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// An image source.
    /// </summary>
    public abstract class BitmapSource
    {
        public virtual ImageMetadata Metadata
        {
            get { return null; }
        }
    }

    /// <summary>
    /// One frame of an image file: its encoded bytes.
    /// </summary>
    public class BitmapFrame : BitmapSource
    {
        private readonly byte[] data;
        private readonly BitmapMetadata metadata;

        private BitmapFrame(byte[] data, BitmapMetadata metadata)
        {
            this.data = data;
            this.metadata = metadata;
        }

        internal byte[] Data
        {
            get { return data; }
        }

        public override ImageMetadata Metadata
        {
            get { return metadata; }
        }

        public BitmapSource Thumbnail
        {
            get { return null; }
        }

        public ReadOnlyCollection<ColorContext> ColorContexts
        {
            get { return null; }
        }

        internal static BitmapFrame FromData(byte[] data)
        {
            return new BitmapFrame(data, null);
        }

        public static BitmapFrame Create(BitmapSource source, BitmapSource thumbnail, BitmapMetadata metadata, ReadOnlyCollection<ColorContext> colorContexts)
        {
            return new BitmapFrame(((BitmapFrame)source).data, metadata);
        }
    }

    /// <summary>
    /// The container format of a codec.
    /// </summary>
    public class BitmapCodecInfo
    {
        private readonly Guid containerFormat;

        internal BitmapCodecInfo(Guid containerFormat)
        {
            this.containerFormat = containerFormat;
        }

        public Guid ContainerFormat
        {
            get { return containerFormat; }
        }
    }

    /// <summary>
    /// Reads an image file into one frame.
    /// </summary>
    public class BitmapDecoder
    {
        private readonly ReadOnlyCollection<BitmapFrame> frames;

        private BitmapDecoder(byte[] data)
        {
            frames = new ReadOnlyCollection<BitmapFrame>(new[] { BitmapFrame.FromData(data) });
        }

        public ReadOnlyCollection<BitmapFrame> Frames
        {
            get { return frames; }
        }

        public BitmapCodecInfo CodecInfo
        {
            get { return new BitmapCodecInfo(Guid.Empty); }
        }

        public static BitmapDecoder Create(Stream bitmapStream, BitmapCreateOptions createOptions, BitmapCacheOption cacheOption)
        {
            using (var memory = new MemoryStream())
            {
                bitmapStream.CopyTo(memory);
                return new BitmapDecoder(memory.ToArray());
            }
        }
    }

    /// <summary>
    /// Writes frames to a stream.
    /// </summary>
    public class BitmapEncoder
    {
        private readonly IList<BitmapFrame> frames = new List<BitmapFrame>();

        public IList<BitmapFrame> Frames
        {
            get { return frames; }
        }

        public static BitmapEncoder Create(Guid containerFormat)
        {
            return new BitmapEncoder();
        }

        public void Save(Stream stream)
        {
            foreach (var frame in frames)
                stream.Write(frame.Data, 0, frame.Data.Length);
        }
    }
}
