// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot.
// No USB device is driven: this is a plain simulation that lets the camera layer run.
using System;
using System.Collections.Generic;
using System.Text;

namespace LibUsbDotNet.Simulation
{
	/// <summary>
	/// The PSm module on the camera: the sub-commands of PTP operation 0x9999 (the first parameter).
	/// </summary>
	internal class PsmHandler
	{
		#region Constants

		private const uint GetLiveImage = 1;
		private const uint GetLiveImageSettings = 12;
		private const uint GetProp = 0x81;
		private const uint SetProp = 0x82;
		private const uint Shoot = 0x83;
		private const uint SetZoom = 0x84;
		private const uint GetVBat = 0x85;
		private const uint GetMode = 0x86;
		private const uint GetPSmVersion = 0x87;
		private const uint GetCamVersion = 0x88;
		private const uint GetZoom = 0x89;
		private const uint UpdateAEAF = 0x8A;
		private const uint EnableKbd = 0x8B;
		private const uint EnableLCD = 0x8C;
		private const uint GetCamLog = 0x8D;
		private const uint GetEvents = 0x95;

		private const int EventShootFinished = 1 << 1;
		private const int EventZoomFinished = 1 << 3;
		private const int EventButtons = 1 << 4;
		private const int ButtonShootFull = 1 << 5;

		private const int MaxZoom = 63;
		private const int ResolutionProp = 221;		// A1400 propcases
		private const int ImageQualityProp = 167;
		private const string PSmVersion = "2.1.4 sim";
		private const string CamVersion = "1.00A";
		private static readonly TimeSpan ZoomStepTime = TimeSpan.FromMilliseconds(30);
		private static readonly TimeSpan ShootTime = TimeSpan.FromMilliseconds(500);

		#endregion

		private readonly ObjectStore store;
		private readonly Scene scene;
		private readonly Dictionary<int, int> props = new Dictionary<int, int>();
		private int zoomFrom;
		private int zoomTo;
		private DateTime zoomStart;
		private bool zoomMoving;
		private DateTime? shotDue;
		private int events;
		private int buttons;

		internal PsmHandler(ObjectStore store, Scene scene)
		{
			this.store = store;
			this.scene = scene;
			// The A1400's settings as it comes: flash off, Fine, the rest first in their lists, mode PROGRAM.
			props[143] = 2;		// flash
			props[ImageQualityProp] = 1;
			props[49] = 0x8004;	// shooting mode
		}

		#region State

		internal int Property(int propcase)
		{
			int value;
			return props.TryGetValue(propcase, out value) ? value : 0;
		}

		/// <summary>
		/// The zoom position at a time: it moves one step each 30 ms towards the last position asked for.
		/// </summary>
		internal int Zoom(DateTime now)
		{
			int steps = (int)((now - zoomStart).Ticks / ZoomStepTime.Ticks);
			int distance = Math.Abs(zoomTo - zoomFrom);
			return zoomFrom + Math.Sign(zoomTo - zoomFrom) * Math.Min(steps, distance);
		}

		internal void PressShutter()
		{
			events |= EventButtons;
			buttons |= ButtonShootFull;
		}

		/// <summary>
		/// Brings the timed things up to the time: a finished zoom latches its event, a due shot is stored.
		/// </summary>
		internal void Update(DateTime now)
		{
			if (zoomMoving && Zoom(now) == zoomTo)
			{
				zoomMoving = false;
				zoomFrom = zoomTo;
				events |= EventZoomFinished;
			}
			if (shotDue.HasValue && now >= shotDue.Value)
			{
				shotDue = null;
				int width = Property(ResolutionProp) == 4 ? 640 : 1600;	// Small, or a stand-in for the larger sizes
				int quality = Property(ImageQualityProp) == 0 ? 95 : Property(ImageQualityProp) == 1 ? 85 : 70;
				store.AddShot(scene.Jpeg(now, ZoomFactor(now), width, width * 3 / 4, quality), width, width * 3 / 4, now);
				events |= EventShootFinished;
			}
		}

		private double ZoomFactor(DateTime now)
		{
			return 1 + 3.0 * Zoom(now) / MaxZoom;	// 4x optical
		}

		#endregion

		#region Commands

		/// <summary>
		/// Runs a PSm command; data is what it sends back (null: no data phase).
		/// </summary>
		internal ushort Execute(uint[] p, out byte[] data)
		{
			data = null;
			DateTime now = DateTime.Now;
			switch (p[0])
			{
				case GetLiveImage:
					data = scene.Frame(now, ZoomFactor(now));
					if (p[2] != data.Length) Array.Resize(ref data, (int)Math.Min(p[2], 16 * 1024 * 1024));
					return PtpEngine.Ok;
				case GetLiveImageSettings:
					int[] settings = new int[22];	// VideoSettings; the palette (16 values) stays 0
					settings[0] = Scene.FrameWidth;
					settings[1] = Scene.FrameWidth;
					settings[2] = Scene.FrameHeight;
					settings[3] = Scene.FrameWidth / 2;
					settings[4] = Scene.FrameWidth / 2;
					settings[5] = Scene.FrameHeight;
					data = PtpEngine.Ints(settings);
					return PtpEngine.Ok;
				case GetProp:
					int[] values = new int[Math.Max(1, Math.Min(p[2], 64))];
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = Property((int)p[1] + i);
					}
					data = PtpEngine.Ints(values);
					return PtpEngine.Ok;
				case SetProp:
					props[(int)p[1]] = (int)p[2];
					return PtpEngine.Ok;
				case Shoot:
					if (shotDue.HasValue) return PtpEngine.DeviceBusy;
					shotDue = now + ShootTime;
					return PtpEngine.Ok;
				case SetZoom:
					zoomFrom = Zoom(now);
					zoomTo = (int)Math.Min(p[1], MaxZoom);
					zoomStart = now;
					zoomMoving = true;
					Update(now);	// already there: finished at once
					return PtpEngine.Ok;
				case GetZoom:
					data = PtpEngine.Ints(Zoom(now));
					return PtpEngine.Ok;
				case GetEvents:
					data = PtpEngine.Ints(events, buttons);
					events = 0;
					buttons = 0;
					return PtpEngine.Ok;
				case GetVBat:
					data = PtpEngine.Ints(2900, 3000, 2300);	// battery, external power, empty (mV)
					return PtpEngine.Ok;
				case GetMode:
					data = PtpEngine.Ints(1);	// record mode
					return PtpEngine.Ok;
				case GetPSmVersion:
					data = Encoding.ASCII.GetBytes(PSmVersion + "\0");
					return PtpEngine.Ok;
				case GetCamVersion:
					data = Encoding.ASCII.GetBytes(CamVersion + "\0");
					return PtpEngine.Ok;
				case GetCamLog:
					store.PutLog(Log(now));
					return PtpEngine.Ok;
				case UpdateAEAF:
				case EnableKbd:
				case EnableLCD:
					return PtpEngine.Ok;
				default:
					return PtpEngine.ParameterNotSupported;
			}
		}

		private string Log(DateTime now)
		{
			StringBuilder log = new StringBuilder();
			log.AppendFormat("PSm {0} (simulated {1}, firmware {2})\r\n", PSmVersion, SimulatedCamera.ProductString, CamVersion);
			log.AppendFormat("{0:yyyy-MM-dd HH:mm:ss} log requested\r\n", now);
			log.AppendFormat("zoom {0}/{1}, mode 0x{2:X4}, {3} objects on the card\r\n", Zoom(now), MaxZoom, Property(49), store.Count);
			return log.ToString();
		}

		#endregion
	}
}
