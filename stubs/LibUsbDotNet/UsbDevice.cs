// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot
// (LibUsbDotNet.Simulation.SimulatedCamera). No USB device is driven: this is a plain simulation that lets
// the camera layer run.
using System;
using LibUsbDotNet.Info;
using LibUsbDotNet.Main;
using LibUsbDotNet.Simulation;

namespace LibUsbDotNet
{
	/// <summary>
	/// An opened USB device: its description and its bulk endpoints.
	/// </summary>
	public abstract class UsbDevice
	{
		private readonly int connection;	// the plug-in it was opened on: a re-plugged device must be opened again
		private bool open = true;

		internal UsbDevice(UsbRegistry registry)
		{
			UsbRegistryInfo = registry;
			Info = new UsbDeviceInfo(SimulatedCamera.ProductString);
			connection = SimulatedCamera.Connection;
		}

		#region Bus

		/// <summary>
		/// Raised when a transfer fails because the device is closed or gone.
		/// </summary>
		public static event EventHandler<UsbError> UsbErrorEvent;

		/// <summary>
		/// The devices on the bus now.
		/// </summary>
		public static UsbRegDeviceList AllDevices
		{
			get { return SimulatedCamera.Devices(); }
		}

		#endregion

		#region Device

		public UsbDeviceInfo Info { get; private set; }

		public UsbRegistry UsbRegistryInfo { get; private set; }

		/// <summary>
		/// Closes the device; its endpoints fail from then on. Returns false if it was closed already.
		/// </summary>
		public bool Close()
		{
			bool wasOpen = open;
			open = false;
			return wasOpen;
		}

		public UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID)
		{
			return new UsbEndpointReader(this);
		}

		public UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID)
		{
			return new UsbEndpointWriter(this);
		}

		#endregion

		#region Transfers

		internal ErrorCode Read(byte[] buffer, int timeout, out int transferLength)
		{
			transferLength = 0;
			return Checked(open ? SimulatedCamera.Read(connection, buffer, timeout, out transferLength) : ErrorCode.DeviceNotOpen);
		}

		internal ErrorCode Write(byte[] buffer, out int transferLength)
		{
			transferLength = 0;
			return Checked(open ? SimulatedCamera.Write(connection, buffer, out transferLength) : ErrorCode.DeviceNotOpen);
		}

		private ErrorCode Checked(ErrorCode result)
		{
			EventHandler<UsbError> handler = UsbErrorEvent;
			if (handler != null && (result == ErrorCode.DeviceNotOpen || result == ErrorCode.DeviceNotFound))
			{
				handler(this, result == ErrorCode.DeviceNotOpen
					? new UsbError(result, 6, "Transfer on a closed device")	// ERROR_INVALID_HANDLE
					: new UsbError(result, 1167, "The device is not connected"));	// ERROR_DEVICE_NOT_CONNECTED
			}
			return result;
		}

		#endregion
	}

	/// <summary>
	/// The bulk IN endpoint (0x81).
	/// </summary>
	public class UsbEndpointReader
	{
		private readonly UsbDevice device;

		internal UsbEndpointReader(UsbDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// Reads what the device has sent, up to the buffer's length (at most one container part a transfer),
		/// waiting up to timeout ms for it (0: no limit). IoTimedOut when nothing came.
		/// </summary>
		public ErrorCode Read(byte[] buffer, int timeout, out int transferLength)
		{
			return device.Read(buffer, timeout, out transferLength);
		}
	}

	/// <summary>
	/// The bulk OUT endpoint (0x02). The device takes each write at once.
	/// </summary>
	public class UsbEndpointWriter
	{
		private readonly UsbDevice device;

		internal UsbEndpointWriter(UsbDevice device)
		{
			this.device = device;
		}

		/// <summary>
		/// Sends one PTP container.
		/// </summary>
		public ErrorCode Write(byte[] buffer, int timeout, out int transferLength)
		{
			return device.Write(buffer, out transferLength);
		}
	}

	/// <summary>
	/// A failed transfer, as UsbDevice.UsbErrorEvent reports it.
	/// </summary>
	public class UsbError : EventArgs
	{
		internal UsbError(ErrorCode errorCode, int win32ErrorNumber, string description)
		{
			ErrorCode = errorCode;
			Win32ErrorNumber = win32ErrorNumber;
			Description = description;
		}

		public ErrorCode ErrorCode { get; private set; }

		public int Win32ErrorNumber { get; private set; }

		public string Description { get; private set; }

		public override string ToString()
		{
			return String.Format("{0}:{1}:{2}", ErrorCode, Win32ErrorNumber, Description);
		}
	}
}

namespace LibUsbDotNet.LibUsb
{
	/// <summary>
	/// The device as the libusb driver opens it; the only kind of UsbDevice here.
	/// </summary>
	internal sealed class LibUsbDevice : UsbDevice
	{
		internal LibUsbDevice(UsbRegistry registry) : base(registry) { }
	}
}
