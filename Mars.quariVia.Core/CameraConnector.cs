/*
 * Picks which camera to connect and lets the user choose one. Connect and Reconnect share one
 * path. With no cameras it only refreshes the UI, and with exactly one camera it connects that
 * camera. With several cameras it looks for the camera whose ID matches the saved CameraName. If
 * none matches, it uses the first camera on a normal connect but opens the selection dialog on a
 * reconnect. SelectCamera shows the cameras with the current one marked and connects only on OK
 * with a non-null choice.
 */
using System.Linq;
using Mars.quariVia.Core.Controls;
using Mars.quariVia.Core.Properties;
using Mars.quariVia.Core.UI;

namespace Mars.quariVia.Core
{
    public class CameraConnector : IImageSourceConnector, ICameraSelector, IService
    {
        public ICameraList CameraList { get; set; }

        public IApplicationController ApplicationController { get; set; }

        public System.Lazy<IUIUpdater> UIUpdater { get; set; }

        public void Connect()
        {
            Connect(false);
        }

        public void Reconnect()
        {
            Connect(true);
        }

        private void Connect(bool reconnect)
        {
            var cameras = CameraList.Get();
            if (cameras.Count == 0)
            {
                UIUpdater.Value.UpdateInterface();
                return;
            }

            ICameraInfo camera = null;

            // With a single camera the saved name is never checked.
            if (cameras.Count > 1)
            {
                var currentID = Settings.Default.CameraName;
                camera = cameras.FirstOrDefault(ci => ci.ID == currentID);

                if (camera == null)
                {
                    if (reconnect)
                    {
                        SelectCamera();
                        return;
                    }
                }
            }

            // Example: cameras A and B, saved name C, reconnect false: camera is null, so A is
            // connected.
            ConnectToCamera(camera ?? cameras.First());
        }

        private void ConnectToCamera(ICameraInfo camera)
        {
            ApplicationController.ConnectCamera(camera);
        }

        public void SelectCamera()
        {
            ICameraInfo cameraInfo;
            using (var selectForm = new CameraSelectForm())
            {
                selectForm.SetCameras(CameraList.Get(), ApplicationController.CurrentCameraID);
                if (selectForm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // The selection is read before the form is disposed at the end of the using block.
                cameraInfo = selectForm.SelectedCameraInfo;
            }

            if (cameraInfo == null)
            {
                return;
            }

            ApplicationController.ConnectCamera(cameraInfo);
        }
    }
}
