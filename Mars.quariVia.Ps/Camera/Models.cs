/*
 * Declares camera models that reuse another model class's behaviour unchanged: each derives from
 * it and passes its constructor arguments straight through. Where a model's resolution labels
 * differ, it hides the base class's static InitLocParams with its own. That version takes the base
 * result and hands it to Sensor.Resolutions to rebuild the resolution list. Static methods are not
 * virtual, so which InitLocParams runs depends on the class named in the call, not on any object.
 */
namespace Mars.quariVia.Ps.Camera
{
	// The models without a class of their own, each on the supported model of its generation
	// (same propcases, shooting mode codes and value lists). A model redeclares InitLocParams
	// only where its sensor size differs from its base model's.

	#region 2010-2011

	class A495 : A2200
	{
		public A495(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX130 : A2200
	{
		public SX130(CameraInfo info, ParametersData pd) : base(info, pd) { }

		/// <summary>
		/// Hides A2200.InitLocParams; a call through the A2200 name still returns the base labels,
		/// so callers must name SX130 to get these.
		/// </summary>
		public new static ParametersData InitLocParams()
		{
			// Yields the labels "Large (4000x3000)" = 0 and "Medium 1 (3264x2448)" = 1, plus the
			// fixed Medium 2 and Small entries.
			return Sensor.Resolutions(A2200.InitLocParams(), "4000x3000", "3264x2448");
		}
	}

	class A800 : A2200
	{
		public A800(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX150 : A2200
	{
		public SX150(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A2200.InitLocParams(), "4320x3240", "3456x2592");
		}
	}

	class SX40 : A2200
	{
		public SX40(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A2200.InitLocParams(), "4000x3000", "2816x2112");
		}
	}

	#endregion

	#region 2012-2013

	class SX160 : A4000
	{
		public SX160(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX500 : A4000
	{
		public SX500(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX170 : A4000
	{
		public SX170(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX510 : A4000
	{
		public SX510(CameraInfo info, ParametersData pd) : base(info, pd) { }

		/// <summary>
		/// Built on A4000's lists rather than A2200's, so every list except resolutions comes from
		/// A4000.InitLocParams.
		/// </summary>
		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A4000.InitLocParams(), "4000x3000", "2816x2112");
		}
	}

	class G15 : A810
	{
		public G15(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A810.InitLocParams(), "4000x3000", "2816x2112");
		}
	}

	#endregion

	#region 2014-2015

	class IXUS145 : A1400
	{
		public IXUS145(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX400 : A1400
	{
		public SX400(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class SX520 : A1400
	{
		public SX520(CameraInfo info, ParametersData pd) : base(info, pd) { }
	}

	class IXUS160 : A1400
	{
		public IXUS160(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			// IXUS160, SX410 and IXUS170 pass identical sizes, so their resolution lists come out
			// the same.
			return Sensor.Resolutions(A1400.InitLocParams(), "5152x3864", "3648x2736");
		}
	}

	class SX410 : A1400
	{
		public SX410(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A1400.InitLocParams(), "5152x3864", "3648x2736");
		}
	}

	class IXUS170 : A1400
	{
		public IXUS170(CameraInfo info, ParametersData pd) : base(info, pd) { }

		public new static ParametersData InitLocParams()
		{
			return Sensor.Resolutions(A1400.InitLocParams(), "5152x3864", "3648x2736");
		}
	}

	#endregion

	/// <summary>
	/// Resolution labels of a model whose sensor differs from its base model's.
	/// </summary>
	static class Sensor
	{
		/// <summary>
		/// Changes the object it is given and returns that same object, so the base InitLocParams
		/// result is altered, not copied.
		/// </summary>
		public static ParametersData Resolutions(ParametersData pd, string large, string medium1)
		{
			// Clearing first drops the base model's entries, so no label from the base sensor
			// stays in the list.
			pd.ResolutionList.Clear();
			pd.ResolutionList.AddParameter("Large (" + large + ")", 0);
			pd.ResolutionList.AddParameter("Medium 1 (" + medium1 + ")", 1);
			pd.ResolutionList.AddParameter("Medium 2 (1600x1200)", 2);
			// The values run 0, 1, 2, 4 with no 3, so a camera value of 3 has no label here, and
			// ParameterList.GetLabel would throw for it.
			pd.ResolutionList.AddParameter("Small (640x480)", 4);
			return pd;
		}
	}
}
