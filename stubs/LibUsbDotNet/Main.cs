// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot
// (LibUsbDotNet.Simulation.SimulatedCamera). No USB device is driven: this is a plain simulation that lets
// the camera layer run.
using System;
using System.Collections.Generic;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Simulation;

namespace LibUsbDotNet.Main
{
	/// <summary>
	/// Result of a transfer.
	/// </summary>
	public enum ErrorCode
	{
		None = 0,
		IoTimedOut = -116,
		DeviceNotOpen = -6,
		DeviceNotFound = -1167
	}

	/// <summary>
	/// Bulk IN endpoint addresses.
	/// </summary>
	public enum ReadEndpointID : byte
	{
		Ep01 = 0x81
	}

	/// <summary>
	/// Bulk OUT endpoint addresses.
	/// </summary>
	public enum WriteEndpointID : byte
	{
		Ep02 = 0x02
	}

	/// <summary>
	/// A device on the bus as the system registers it, whether opened or not.
	/// </summary>
	public class UsbRegistry
	{
		internal UsbRegistry(int vid, int pid, string symbolicName)
		{
			Vid = vid;
			Pid = pid;
			DeviceProperties = new Dictionary<string, object>();
			// Only SymbolicName is set here; LibUsbDotNet fills in more keys.
			DeviceProperties["SymbolicName"] = symbolicName;
		}

		public int Vid { get; private set; }

		public int Pid { get; private set; }

		public Dictionary<string, object> DeviceProperties { get; private set; }

		/// <summary>
		/// Whether the device is plugged in.
		/// </summary>
		public bool IsAlive
		{
			get { return SimulatedCamera.IsPlugged; }
		}

		/// <summary>
		/// Opens the device; false when it is not plugged in or another program holds it.
		/// </summary>
		public bool Open(out UsbDevice usbDevice)
		{
			usbDevice = IsAlive && !SimulatedCamera.IsHeld ? new LibUsbDevice(this) : null;
			return usbDevice != null;
		}
	}

	/// <summary>
	/// The devices on the bus at one moment.
	/// </summary>
	public class UsbRegDeviceList
	{
		private readonly List<UsbRegistry> devices;

		internal UsbRegDeviceList(List<UsbRegistry> devices)
		{
			this.devices = devices;
		}

		public int Count
		{
			get { return devices.Count; }
		}

		public UsbRegistry this[int index]
		{
			get { return devices[index]; }
		}
	}
}

namespace LibUsbDotNet.Info
{
	/// <summary>
	/// What the device's descriptors tell about it.
	/// </summary>
	public class UsbDeviceInfo
	{
		internal UsbDeviceInfo(string productString)
		{
			ProductString = productString;
		}

		public string ProductString { get; private set; }
	}
}
