// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot
// (this class). No USB device is driven: this is a plain simulation that lets the camera layer run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet.Main;

namespace LibUsbDotNet.Simulation
{
	/// <summary>
	/// The simulated Canon PowerShot A1400 running PSm, alone on the simulated USB bus, with hooks for tests.
	/// Everything it does happens on the caller's thread, under one lock; timed things (zoom motion, a shot
	/// being stored) are worked out when the host next talks to the camera or a hook is called.
	/// </summary>
	public static class SimulatedCamera
	{
		internal const string ProductString = "Canon PowerShot A1400";

		private static readonly object sync = new object();
		private static readonly UsbRegistry registry = new UsbRegistry(0x04a9, 0x3041,
			@"\\?\usb#vid_04a9&pid_3041#sim00a1400#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
		private static readonly PtpEngine engine = new PtpEngine();
		private static bool plugged = true;
		private static bool held;
		private static int connection;

		#region Test hooks

		/// <summary>
		/// Whether the camera is plugged in.
		/// </summary>
		public static bool IsPlugged
		{
			get { lock (sync) return plugged; }
		}

		/// <summary>
		/// Whether another program holds the camera: it stays on the bus, but opening it fails.
		/// </summary>
		public static bool IsHeld
		{
			get { lock (sync) return held; }
			set { lock (sync) held = value; }
		}

		/// <summary>
		/// Presses the camera's shutter button fully: the next event poll reports SHOOT_FULL.
		/// </summary>
		public static void PressShutter()
		{
			lock (sync) engine.Psm.PressShutter();
		}

		/// <summary>
		/// Pulls the cable: the camera leaves the bus, its open devices and pending reads fail, notifiers are told.
		/// </summary>
		public static void Unplug()
		{
			lock (sync)
			{
				if (!plugged) return;
				plugged = false;
				connection++;
				engine.Reset();
				Monitor.PulseAll(sync);
			}
			RaiseDeviceNotify();
		}

		/// <summary>
		/// Plugs the camera back in (with its files and settings) and tells the notifiers.
		/// </summary>
		public static void Plug()
		{
			lock (sync)
			{
				if (plugged) return;
				plugged = true;
			}
			RaiseDeviceNotify();
		}

		/// <summary>
		/// The camera's value of a property case (what PSm GetProp answers).
		/// </summary>
		public static int Property(int propcase)
		{
			lock (sync) return engine.Psm.Property(propcase);
		}

		/// <summary>
		/// The zoom position now (0..63).
		/// </summary>
		public static int Zoom
		{
			get { lock (sync) return engine.Psm.Zoom(DateTime.Now); }
		}

		/// <summary>
		/// The names of the files on the card.
		/// </summary>
		public static string[] FileNames
		{
			get { lock (sync) { engine.Psm.Update(DateTime.Now); return engine.Store.FileNames().ToArray(); } }
		}

		#endregion

		#region Bus

		internal static event EventHandler<DeviceNotifyEventArgs> DeviceNotify;

		/// <summary>
		/// Counts the unplugs: a device opened before one is dead.
		/// </summary>
		internal static int Connection
		{
			get { lock (sync) return connection; }
		}

		internal static UsbRegDeviceList Devices()
		{
			List<UsbRegistry> list = new List<UsbRegistry>();
			lock (sync)
			{
				if (plugged) list.Add(registry);
			}
			return new UsbRegDeviceList(list);
		}

		internal static ErrorCode Write(int deviceConnection, byte[] buffer, out int transferLength)
		{
			transferLength = 0;
			lock (sync)
			{
				if (!plugged || deviceConnection != connection) return ErrorCode.DeviceNotFound;
				engine.Receive(buffer);
				transferLength = buffer.Length;
				Monitor.PulseAll(sync);
				return ErrorCode.None;
			}
		}

		internal static ErrorCode Read(int deviceConnection, byte[] buffer, int timeout, out int transferLength)
		{
			transferLength = 0;
			DateTime end = DateTime.Now.AddMilliseconds(timeout);
			lock (sync)
			{
				while (true)
				{
					if (!plugged || deviceConnection != connection) return ErrorCode.DeviceNotFound;
					if (engine.HasData)
					{
						transferLength = engine.Send(buffer);
						return ErrorCode.None;
					}
					if (timeout <= 0)
					{
						Monitor.Wait(sync);
						continue;
					}
					int left = (int)(end - DateTime.Now).TotalMilliseconds;
					if (left <= 0) return ErrorCode.IoTimedOut;
					Monitor.Wait(sync, left);
				}
			}
		}

		private static void RaiseDeviceNotify()
		{
			EventHandler<DeviceNotifyEventArgs> handler = DeviceNotify;
			if (handler != null) handler(null, new DeviceNotifyEventArgs());
		}

		#endregion
	}
}
