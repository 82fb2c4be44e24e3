/*
 * Keeps a dictionary of opened camera devices matching one vendor/product pair, keyed by the USB
 * symbolic name. The list is rebuilt on construction and on every USB device notification. Each
 * rescan opens newly seen devices and reopens entries whose registry is no longer alive. It closes
 * and drops devices that have disappeared. Observers are signalled only when a new camera appears.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using Mars.Common.Logging;
using Mars.quariVia.Core;
using Mars.quariVia.Ps.Camera;
using LibUsbDotNet;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace Mars.quariVia.Ps
{
	public class CameraList : CameraListBase
	{
		public class CantOpenDeviceException : Exception
		{
			public CantOpenDeviceException() : base("Can't open USB device") { }
		}

		readonly Dictionary<string, ICameraInfo> cameras = new Dictionary<string, ICameraInfo>();
		/// <summary>
		/// The notifier is opened at construction, and its handler triggers a full rescan for any
		/// device change.
		/// </summary>
		readonly IDeviceNotifier deviceNotifier = DeviceNotifier.OpenDeviceNotifier();

		public CameraList()
		{
			UsbDevice.UsbErrorEvent += UsbDevice_UsbErrorEvent;
			deviceNotifier.OnDeviceNotify += deviceNotifier_OnDeviceNotify;
			// The first scan runs in the constructor, and any exception from it propagates out of
			// the constructor after logging.
			Update();
		}

		void UsbDevice_UsbErrorEvent(object sender, UsbError e)
		{
			Log.ErrorFormat("Usb error: {0}, decription: {1}, error code: {2}, win32 error code: {3}", 
				e,
				e.Description, e.ErrorCode, e.Win32ErrorNumber);
		}
		
		void deviceNotifier_OnDeviceNotify(object sender, DeviceNotifyEventArgs e)
		{
			try
			{
				// A failed rescan leaves the dictionary as partly updated; the next device
				// notification rescans from the current state.
				Update();
			}
			catch (Exception)
			{
				// Logged by Update; the next notification tries again.
			}
		}

		private void Update()
		{
			try
			{
				DoUpdate();
			}
			catch (Exception ex)
			{
				Log.ErrorFormat("CameraList update exception: {0}, {1}", ex.Message, ex.StackTrace);
				throw;
			}
		}

		UsbDevice OpenDevice(UsbRegistry r)
		{
			UsbDevice device;
			// Failing to open a device aborts the whole rescan with this exception.
			if (!r.Open(out device)) throw new CantOpenDeviceException();
			return device;
		}

		private void DoUpdate()
		{
			bool newFound = false;
			// Starts with every known key. Each device still present is removed from this set, so
			// whatever remains after the loop is a camera that has gone.
			HashSet<string> existingKeys = new HashSet<string>(cameras.Keys);
			var devices = UsbDevice.AllDevices;
			for (int i = 0; i < devices.Count; ++i)
			{
				// Only devices with this exact vendor and product id are treated as cameras.
				if (devices[i].Vid == 0x04a9 && devices[i].Pid == 0x3041)
				{
					string symbolicName = devices[i].DeviceProperties["SymbolicName"].ToString();
					if (cameras.ContainsKey(symbolicName))
					{
						// An entry whose registry is no longer alive is closed and reopened from
						// the current registry. It keeps the same key and does not count as a new
						// camera.
						if (!((CameraInfo)cameras[symbolicName]).Device.UsbRegistryInfo.IsAlive)	// Device not connected => close it and open again (maybe connected with other port)
						{
							try
							{
								((CameraInfo)cameras[symbolicName]).Device.Close();
							}
							catch {}
							// Close errors above are ignored so that the reopen still happens.
							cameras[symbolicName] = new CameraInfo(OpenDevice(devices[i]), symbolicName);
						}

						existingKeys.Remove(symbolicName);
					}
					else
					{
						newFound = true;
						cameras[symbolicName] = new CameraInfo(OpenDevice(devices[i]), symbolicName);
						Log.Info("New camera connected");
						Log.InfoFormat("    {0}", cameras[symbolicName].Name);
					}
				}
			}
			// Vanished cameras are closed, ignoring errors, and then removed, so Get no longer
			// returns them.
			foreach (string key in existingKeys)
			{
				try
				{
					((CameraInfo)cameras[key]).Device.Close();
				}
				catch {}
				cameras.Remove(key);
			}
			// Removals and reopens raise no signal; only a first-time key does.
			if (newFound) 
			{
				cameraFound.OnNext(true);
				cameraReady.OnNext(Unit.Default);
			}
		}

		/// <summary>
		/// Checks the live USB list for a matching symbolic name without opening the device or
		/// touching the dictionary.
		/// </summary>
		public static bool IsCamConnected(string cameraID)
		{
			var devices = UsbDevice.AllDevices;
			for (int i = 0; i < devices.Count; ++i)
			{
				if (devices[i].Vid == 0x04a9 && devices[i].Pid == 0x3041)
				{
					var symbolicName = devices[i].DeviceProperties["SymbolicName"].ToString();
					if (symbolicName == cameraID)
					{
						return true;
					}
				}
			}
			return false;
		}

		public override ReadOnlyCollection<ICameraInfo> Get()
		{
			// Returns a snapshot copy, so later rescans do not change a list already handed out.
			return cameras.Values.ToList().AsReadOnly();
		}
	}

}
