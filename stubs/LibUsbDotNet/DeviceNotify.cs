// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot
// (LibUsbDotNet.Simulation.SimulatedCamera). No USB device is driven: this is a plain simulation that lets
// the camera layer run.
using System;
using LibUsbDotNet.Simulation;

namespace LibUsbDotNet.DeviceNotify
{
	/// <summary>
	/// Tells when a device is plugged in or out.
	/// </summary>
	public interface IDeviceNotifier
	{
		event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
	}

	/// <summary>
	/// A device was plugged in or out.
	/// </summary>
	public class DeviceNotifyEventArgs : EventArgs
	{
		internal DeviceNotifyEventArgs() { }
	}

	/// <summary>
	/// Makes device notifiers.
	/// </summary>
	public static class DeviceNotifier
	{
		public static IDeviceNotifier OpenDeviceNotifier()
		{
			return new BusNotifier();
		}

		private class BusNotifier : IDeviceNotifier
		{
			public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify
			{
				add { SimulatedCamera.DeviceNotify += value; }
				remove { SimulatedCamera.DeviceNotify -= value; }
			}
		}
	}
}
