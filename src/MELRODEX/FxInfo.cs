namespace MELRODEX
{
	/// <summary>
	/// The effect catalog, indexed by the module numbers the windows send with ParChange. Its
	/// content is invented placeholder data, not any real device's list.
	/// </summary>
	public class FxInfo
	{
		public FxModule[] modules;

		public FxInfo()
		{
			modules = new FxModule[]
			{
				// Modules 0 and 1 have no window; they only hold their places.
				new FxModule(),
				new FxModule(),
				// Module 2: Wah/EFX1.
				new FxModule(
					new FxType("Pedal Wah",
						Parm("Position", 0, 1, 0, 0, flagValType.RefView | flagValType.WahRouting, "Before", "After"),
						Parm("Frequency", 10, 49, 49, 1, 0),
						Parm("Resonance", 5, 9, 9, 0, 0),
						Parm("Level", 12, 24, 0, -12, flagValType.dB)),
					new FxType("Tremolo",
						Parm("Depth", 50, 100, 100, 0, 0),
						Parm("Rate", 9, 49, 49, 1, flagValType.cycl),
						Parm("Wave", 0, 2, 0, 0, flagValType.RefView, "Sine", "Triangle", "Square"),
						Parm("Attack", 200, 250, 0, 0, flagValType.time)))
			};
		}

		private static FxParm Parm(string name, int init, int max, int rtm_max, int offset, flagValType valType, params string[] views)
		{
			FxParm parm = new FxParm();
			parm.name = name;
			parm.init = init;
			parm.max = max;
			parm.rtm_max = rtm_max;
			parm.offset = offset;
			parm.valType = valType;
			parm.views = views;
			return parm;
		}
	}

	/// <summary>
	/// One module of the catalog: the effect types it can be set to.
	/// </summary>
	public class FxModule
	{
		public FxType[] types;

		public FxModule(params FxType[] types)
		{
			this.types = types;
		}
	}
}
