/*
 * Moves PTP containers over USB bulk endpoints. Write sends a buffer in one transfer and throws
 * IOException unless every byte goes out. ReadExactly serves reads from a 64 KiB buffer that is
 * refilled by bulk-IN transfers, so a container split across transfers, or several containers
 * packed into one, are read correctly.
 */
using System;
using System.IO;
using LibUsbDotNet;
using LibUsbDotNet.Main;

namespace Mars.quariVia.Ps.Camera.Sys.LibUsbPtp
{
    /// <summary>
    /// PTP transport over the camera's bulk endpoints (OUT 0x02, IN 0x81).
    /// </summary>
    internal class UsbDeviceAdapter : IPTPTransport
    {
        /// <summary>
        /// Timeout in milliseconds for each bulk transfer.
        /// </summary>
        private const int Timeout = 5000;
        private const int ReadBufferSize = 64 * 1024;

        private readonly UsbEndpointWriter writer;
        private readonly UsbEndpointReader reader;

        private readonly byte[] readBuffer = new byte[ReadBufferSize];
        /// <summary>
        /// Bytes from readPos up to readCount are unread. When the two are equal the buffer is
        /// empty.
        /// </summary>
        private int readPos;
        private int readCount;

        public UsbDeviceAdapter(UsbDevice usbDevice)
        {
            writer = usbDevice.OpenEndpointWriter(WriteEndpointID.Ep02);
            reader = usbDevice.OpenEndpointReader(ReadEndpointID.Ep01);
        }

        /// <summary>
        /// Sends the buffer (one PTP container) in one bulk-OUT transfer.
        /// </summary>
        public void Write(byte[] buffer)
        {
            int transferred;
            ErrorCode error = writer.Write(buffer, Timeout, out transferred);
            if (error != ErrorCode.None || transferred != buffer.Length)
            {
                throw new IOException(String.Format("USB write failed: {0} ({1} of {2} bytes)", error, transferred, buffer.Length));
            }
        }

        /// <summary>
        /// Reads exactly length bytes from bulk-IN, keeping the rest of a transfer for the next call.
        /// </summary>
        public byte[] ReadExactly(uint length)
        {
            byte[] result = new byte[length];
            int done = 0;
            // A length of 0 returns an empty array without reading.
            while (done < length)
            {
                if (readPos == readCount)
                {
                    FillReadBuffer();
                }
                // For example, asking for the 12-byte header while 512 bytes are buffered copies
                // 12 and leaves 500 for the next call.
                int count = Math.Min(readCount - readPos, (int)length - done);
                Buffer.BlockCopy(readBuffer, readPos, result, done, count);
                readPos += count;
                done += count;
            }
            return result;
        }

        private void FillReadBuffer()
        {
            int transferred;
            // Transfers that return no bytes and no error are retried. Any error code throws.
            do
            {
                ErrorCode error = reader.Read(readBuffer, Timeout, out transferred);
                if (error != ErrorCode.None)
                {
                    throw new IOException(String.Format("USB read failed: {0}", error));
                }
            }
            while (transferred == 0);

            // This is only called once the buffer is fully consumed, so overwriting it loses
            // nothing.
            readPos = 0;
            readCount = transferred;
        }
    }
}
