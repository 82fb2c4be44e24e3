/*
 * Saves a captured image and its property items through a saver from the factory, then runs
 * external post-processing on the saved file. Post-processing runs only when Save reports success.
 * Only DirectoryCreateException is caught, logged and shown to the user; any other exception
 * reaches the caller.
 */
using System;
using System.Drawing.Imaging;
using Mars.Common.Exceptions;
using Mars.Common.Logging;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Core.Services;

namespace Mars.quariVia.Core.CaptureDestinations
{
    public class FileCaptureDestination : ICaptureDestination, IService
    {
        /// <summary>
        /// Invoked once per capture in SaveCapture.
        /// </summary>
        private readonly Func<IImageSaver> imageSaverFactory;
        private readonly IMessagingService messagingService;
        private readonly IExternalToolsService externalToolsService;

        public FileCaptureDestination(
            Func<IImageSaver> imageSaverFactory,
            IMessagingService messagingService,
            IExternalToolsService externalToolsService)
        {
            this.imageSaverFactory = imageSaverFactory;
            this.messagingService = messagingService;
            this.externalToolsService = externalToolsService;
        }

        public void Receive(ProcessorContext context)
        {
            try
            {
                SaveCapture(context.Preview, context.PropertyItems);
            }
            catch (DirectoryCreateException e)
            {
                Log.Error(e.ToString());
                messagingService.Error(e.Message);
            }
        }

        private void SaveCapture(System.Drawing.Image image, System.Collections.Generic.IEnumerable<PropertyItem> propertyItems)
        {
            IImageSaver saver = imageSaverFactory();
            string finalName;
            // Post-processing gets a one-element array holding the final name that Save returned.
            if (saver.Save(image, propertyItems, out finalName))
            {
                var files = new[] { finalName };
                externalToolsService.ExecutePostProcess(files);
            }
        }
    }
}
