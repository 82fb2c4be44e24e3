/*
 * Holds one camera's settings as raw integer values, together with per-model lists that map each
 * raw value to a display label. Camera-side setters store a value under a private lock. If the
 * value changed and Loading is false, they raise PropertyChangedByCamera on the calling thread.
 * GUI-side string properties write the same fields: they look the label up in the matching
 * ParameterList and store its value without raising the event. Reads also take the lock, so the
 * two sides always see whole values.
 */
using System;
using System.Collections.Generic;
using Mars.Common.Logging;

namespace Mars.quariVia.Ps.Camera
{
	/// <summary>
	/// Parameters of a camera: the value lists of its model, the raw values read from the camera (*_Camera)
	/// and their labels shown to the user (*_Gui). Shared by the supervisor thread and the UI thread.
	/// </summary>
	public class ParametersData
	{
		#region Types

		/// <summary>
		/// One member per settable parameter; this class itself does not use these ids.
		/// </summary>
		public enum ParametersId
		{
			FlashMode_id,
			FocusingZone_id,
			ImageQuality_id,
			ISOSpeed_id,
			MeteringType_id,
			Resolution_id,
			WhiteBalance_id,
			Zoom_id,
			Av_id,
			Tv_id,
			ExpComp_id,
			FlashComp_id,
			RedEyeComp_id,
			RedEyeLamp_id,
			FlashPower_id
		}

		/// <summary>
		/// A freshly created object starts with shootingMode at AUTO, because AUTO is the first
		/// member and therefore the default value.
		/// </summary>
		public enum ShootingMode
		{
			AUTO,
			PROGRAM,
			AV,
			TV,
			MANUAL,
			UNKNOWN,
			/// <summary>A macro scene mode: the focusing zone "Super Macro" is available.</summary>
			MACRO_MODE
		}

		/// <summary>Battery charge in quarters above the low-battery level (0..3), or on mains power.</summary>
		public enum BatteryLevel
		{
			Low,
			Medium,
			High,
			Full,
			DC,
			Unknown
		}

		/// <summary>
		/// ManualExpositionType holds one of these levels; this class stores it and never reads it.
		/// </summary>
		public enum ManualExpositionSupportLevel
		{
			None,
			ExpOnly,
			ExpAndFlash,
			/// <summary>Exposure and flash compensation, and the Av/Tv/M shooting modes.</summary>
			Extended
		}

		/// <summary>
		/// Values of one parameter in the order the camera offers them, each with its label.
		/// </summary>
		public class ParameterList
		{
			/// <summary>
			/// labels and values are parallel: index i of one belongs with index i of the other.
			/// AddParameter and Clear are the only writers, and they change both lists together.
			/// </summary>
			private readonly List<string> labels = new List<string>();
			private readonly List<int> values = new List<int>();

			public List<string> Parameters
			{
				// Returns the list object itself, not a copy, so the caller sees later changes and
				// can change the labels.
				get { return labels; }
			}

			/// <summary>
			/// Duplicates are accepted, but IndexOf finds the first match, so a later duplicate
			/// label or value can never be looked up.
			/// </summary>
			public void AddParameter(string label, int value)
			{
				labels.Add(label);
				values.Add(value);
			}

			public void Clear()
			{
				labels.Clear();
				values.Clear();
			}

			/// <summary>
			/// Throws KeyNotFoundException rather than returning null, so every *_Gui getter throws
			/// while its field holds a value missing from its list, for example 0 before that list
			/// is filled.
			/// </summary>
			public string GetLabel(int value)
			{
				int i = values.IndexOf(value);
				if (i < 0)
				{
					throw new KeyNotFoundException(String.Format("Unsupported camera value {0}", value));
				}
				return labels[i];
			}

			/// <summary>
			/// When the label is missing, value is set to 0, so callers must check the return value
			/// before they use value.
			/// </summary>
			public bool TryGetValue(string label, out int value)
			{
				int i = labels.IndexOf(label);
				value = i < 0 ? 0 : values[i];
				return i >= 0;
			}
		}

		#endregion

		/// <summary>
		/// Guards the value fields below; the label lookups in GetLabel and SetLabel also run
		/// inside it.
		/// </summary>
		private readonly object sync = new object();

		private int zoom;
		private int meteringType;
		private int resolution;
		private int imageQuality;
		private int whiteBalance;
		private int isoSpeed;
		private int focusingZone;
		private int flashMode;
		private int redEyeCorr;
		private int redEyeLamp;
		private int flashPower;
		private int av;
		private int tv;
		private int expComp;
		private int flashComp;
		/// <summary>
		/// The only field given a starting value; all the others start at 0.
		/// </summary>
		private BatteryLevel batteryLevel = BatteryLevel.Unknown;
		private ShootingMode shootingMode;

		/// <summary>
		/// Raised outside the lock on whichever thread called a camera setter, so a handler that
		/// updates controls must marshal to the UI thread itself.
		/// </summary>
		public event EventHandler PropertyChangedByCamera;

		public ParametersData()
		{
			MeteringTypeList = new ParameterList();
			ResolutionList = new ParameterList();
			ImageQualityList = new ParameterList();
			WhiteBalanceList = new ParameterList();
			ISOSpeedList = new ParameterList();
			FocusingZoneList = new ParameterList();
			FlashModeList = new ParameterList();
			RedEyeCorrList = new ParameterList();
			RedEyeLampList = new ParameterList();
			FlashPowerList = new ParameterList();
			AvList = new ParameterList();
			TvList = new ParameterList();
			ExpCompList = new ParameterList();
			FlashCompList = new ParameterList();
		}

		#region Model: value lists, zoom range, manual exposure support

		public ParameterList MeteringTypeList { get; private set; }
		public ParameterList ResolutionList { get; private set; }
		public ParameterList ImageQualityList { get; private set; }
		public ParameterList WhiteBalanceList { get; private set; }
		public ParameterList ISOSpeedList { get; private set; }
		public ParameterList FocusingZoneList { get; private set; }
		public ParameterList FlashModeList { get; private set; }
		public ParameterList RedEyeCorrList { get; private set; }
		public ParameterList RedEyeLampList { get; private set; }
		public ParameterList FlashPowerList { get; private set; }
		public ParameterList AvList { get; private set; }
		public ParameterList TvList { get; private set; }
		public ParameterList ExpCompList { get; private set; }
		public ParameterList FlashCompList { get; private set; }

		/// <summary>
		/// Upper bound used by ClampZoom; while it is 0, every zoom value is stored as 0.
		/// </summary>
		public int MaxZoom { get; set; }

		public ManualExpositionSupportLevel ManualExpositionType { get; set; }

		#endregion

		#region Camera values

		public int Zoom_Camera
		{
			get { return Get(ref zoom); }
			// Clamped before the comparison: with MaxZoom 10, setting 14 stores 10, and if zoom
			// was already 10 no event fires.
			set { SetByCamera(ref zoom, ClampZoom(value)); }
		}

		public int MeteringType_Camera
		{
			get { return Get(ref meteringType); }
			set { SetByCamera(ref meteringType, value); }
		}

		public int Resolution_Camera
		{
			get { return Get(ref resolution); }
			set { SetByCamera(ref resolution, value); }
		}

		public int ImageQuality_Camera
		{
			get { return Get(ref imageQuality); }
			set { SetByCamera(ref imageQuality, value); }
		}

		public int WhiteBalance_Camera
		{
			get { return Get(ref whiteBalance); }
			set { SetByCamera(ref whiteBalance, value); }
		}

		public int ISOSpeed_Camera
		{
			get { return Get(ref isoSpeed); }
			set { SetByCamera(ref isoSpeed, value); }
		}

		public int FocusingZone_Camera
		{
			get { return Get(ref focusingZone); }
			set { SetByCamera(ref focusingZone, value); }
		}

		public int FlashMode_Camera
		{
			get { return Get(ref flashMode); }
			set { SetByCamera(ref flashMode, value); }
		}

		public int RedEyeCorr_Camera
		{
			get { return Get(ref redEyeCorr); }
			set { SetByCamera(ref redEyeCorr, value); }
		}

		public int RedEyeLamp_Camera
		{
			get { return Get(ref redEyeLamp); }
			set { SetByCamera(ref redEyeLamp, value); }
		}

		/// <summary>0 = automatic, 1..3 = low, medium, high manual output.</summary>
		public int FlashPower_Camera
		{
			get { return Get(ref flashPower); }
			set { SetByCamera(ref flashPower, value); }
		}

		public BatteryLevel BatteryLevel_Camera
		{
			get { return Get(ref batteryLevel); }
			set { SetByCamera(ref batteryLevel, value); }
		}

		public ShootingMode ShootingMode_Camera
		{
			get { return Get(ref shootingMode); }
			set { SetByCamera(ref shootingMode, value); }
		}

		#endregion

		#region Gui values

		public int Zoom_Gui
		{
			get { return Get(ref zoom); }
			// Shares the zoom field with Zoom_Camera, but raises no event, so a change made by the
			// user is not reported as a change by the camera.
			set { lock (sync) zoom = ClampZoom(value); }
		}

		public string MeteringType_Gui
		{
			get { return GetLabel(MeteringTypeList, ref meteringType); }
			// An unknown label is logged and the old value is kept, so the setter does not throw.
			set { SetLabel(MeteringTypeList, value, ref meteringType); }
		}

		public string Resolution_Gui
		{
			get { return GetLabel(ResolutionList, ref resolution); }
			set { SetLabel(ResolutionList, value, ref resolution); }
		}

		public string ImageQuality_Gui
		{
			get { return GetLabel(ImageQualityList, ref imageQuality); }
			set { SetLabel(ImageQualityList, value, ref imageQuality); }
		}

		public string WhiteBalance_Gui
		{
			get { return GetLabel(WhiteBalanceList, ref whiteBalance); }
			set { SetLabel(WhiteBalanceList, value, ref whiteBalance); }
		}

		public string ISOSpeed_Gui
		{
			get { return GetLabel(ISOSpeedList, ref isoSpeed); }
			set { SetLabel(ISOSpeedList, value, ref isoSpeed); }
		}

		public string FocusingZone_Gui
		{
			get { return GetLabel(FocusingZoneList, ref focusingZone); }
			set { SetLabel(FocusingZoneList, value, ref focusingZone); }
		}

		public string FlashMode_Gui
		{
			get { return GetLabel(FlashModeList, ref flashMode); }
			set { SetLabel(FlashModeList, value, ref flashMode); }
		}

		public string RedEyeCorr_Gui
		{
			get { return GetLabel(RedEyeCorrList, ref redEyeCorr); }
			set { SetLabel(RedEyeCorrList, value, ref redEyeCorr); }
		}

		public string RedEyeLamp_Gui
		{
			get { return GetLabel(RedEyeLampList, ref redEyeLamp); }
			set { SetLabel(RedEyeLampList, value, ref redEyeLamp); }
		}

		public string FlashPower_Gui
		{
			get { return GetLabel(FlashPowerList, ref flashPower); }
			set { SetLabel(FlashPowerList, value, ref flashPower); }
		}

		/// <summary>
		/// av, tv, expComp and flashComp have no *_Camera setter, so in this class only these *_Gui
		/// setters write them.
		/// </summary>
		public string Av_Gui
		{
			get { return GetLabel(AvList, ref av); }
			set { SetLabel(AvList, value, ref av); }
		}

		public string Tv_Gui
		{
			get { return GetLabel(TvList, ref tv); }
			set { SetLabel(TvList, value, ref tv); }
		}

		public string ExpComp_Gui
		{
			get { return GetLabel(ExpCompList, ref expComp); }
			set { SetLabel(ExpCompList, value, ref expComp); }
		}

		public string FlashComp_Gui
		{
			get { return GetLabel(FlashCompList, ref flashComp); }
			set { SetLabel(FlashCompList, value, ref flashComp); }
		}

		public BatteryLevel BatteryLevel_Gui
		{
			// Read-only on the GUI side; only BatteryLevel_Camera writes this field.
			get { return Get(ref batteryLevel); }
		}

		public ShootingMode ShootingMode_Gui
		{
			get { return Get(ref shootingMode); }
		}

		#endregion

		/// <summary>True while the camera's values are first read: they are no changes made by the camera.</summary>
		public bool Loading { get; set; }

		/// <summary>
		/// Tells the subscribers that the parameters may have changed.
		/// </summary>
		public void CameraVoidModification()
		{
			// Reading the event into a local first means a handler removed between the null check
			// and the call cannot cause a NullReferenceException.
			var handler = PropertyChangedByCamera;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#region Helpers

		private int ClampZoom(int value)
		{
			// Min applies the upper bound and Max the lower one: with MaxZoom 10, -3 becomes 0 and
			// 25 becomes 10.
			return Math.Max(0, Math.Min(MaxZoom, value));
		}

		private T Get<T>(ref T field)
		{
			lock (sync)
			{
				return field;
			}
		}

		private void SetByCamera<T>(ref T field, T value)
		{
			bool changed;
			lock (sync)
			{
				// The comparison and the write happen inside the same lock, so two threads setting
				// the field cannot both miss each other's change.
				changed = !EqualityComparer<T>.Default.Equals(field, value);
				field = value;
			}
			// The event is raised after the lock is released, so handlers that read other
			// properties from another thread cannot deadlock on sync.
			if (changed && !Loading)
			{
				CameraVoidModification();
			}
		}

		private string GetLabel(ParameterList list, ref int field)
		{
			lock (sync)
			{
				return list.GetLabel(field);
			}
		}

		private void SetLabel(ParameterList list, string label, ref int field)
		{
			lock (sync)
			{
				int value;
				// The lookup runs inside the lock, so the field cannot change between finding the
				// value and storing it.
				if (list.TryGetValue(label, out value))
				{
					field = value;
				}
				else
				{
					Log.WarnFormat("Unsupported camera parameter label \"{0}\", kept {1}", label, field);
				}
			}
		}

		#endregion
	}
}
