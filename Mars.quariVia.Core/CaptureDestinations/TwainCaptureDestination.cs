/*
 * Hands captured images to TWAIN by writing the bitmap in raw form to a file named "twain" in the
 * application temp directory, then notifying the TWAIN messenger. The file overload loads the
 * image and forwards it to the same path.
 */
using System.Drawing;
using System.IO;
using Mars.Common;
using Mars.Common.Tools;
using Mars.quariVia.Core.Messaging.Twain;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.CaptureDestinations
{
    public class TwainCaptureDestination : ICaptureDestination, IService
    {
        public void Receive(ProcessorContext context)
        {
            SendToTwain(context.Preview);
        }

        public static void SendToTwain(Bitmap image)
        {
            // Each transfer uses this same fixed path.
            string fileName = Path.Combine(AppInfo.TempDir, "twain");
            UnmanagedUtilities.SaveToRaw(image, fileName);

            TwainMessenger.Instance.NotifyTwainTransfer();
        }

        /// <summary>
        /// The loaded bitmap is disposed as soon as the send call returns.
        /// </summary>
        public static void SendToTwain(string fileName)
        {
            using (var img = (Bitmap)Image.FromFile(fileName))
            {
                SendToTwain(img);
            }
        }
    }
}
