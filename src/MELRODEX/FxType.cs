using System;

namespace MELRODEX
{
	/// <summary>
	/// One effect type of a module: its name, as the type list shows it, and its parameters.
	/// </summary>
	public class FxType
	{
		public string name;

		public FxParm[] parm;

		public FxType(string name, params FxParm[] parm)
		{
			this.name = name;
			this.parm = parm;
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// A parameter with views shows views[value]; any other shows value + offset followed by
		/// its unit, e.g. 9 with offset 1 and flag cycl shows "10Hz".
		/// </summary>
		public static void MakeDispString(ref string newstr, int value, FxParm parm)
		{
			if ((parm.valType & flagValType.RefView) != 0)
			{
				newstr = parm.views[value];
			}
			else
			{
				newstr = (value + parm.offset).ToString() + Unit(parm);
			}
		}

		/// <summary>
		/// Reads text made by MakeDispString back into a value; the unit may be left out. Text
		/// that doesn't read leaves newv at oldv.
		/// </summary>
		public static void Validation(ref int newv, string str, FxParm parm, int oldv)
		{
			newv = oldv;
			str = str.Trim();
			if ((parm.valType & flagValType.RefView) != 0)
			{
				for (int i = 0; i < parm.views.Length; i++)
				{
					if (string.Compare(parm.views[i], str, true) == 0)
					{
						newv = i;
					}
				}
				return;
			}
			string unit = Unit(parm);
			if (unit != "" && str.EndsWith(unit, StringComparison.OrdinalIgnoreCase))
			{
				str = str.Substring(0, str.Length - unit.Length);
			}
			int num;
			if (int.TryParse(str.Trim(), out num))
			{
				newv = num - parm.offset;
			}
		}

		private static string Unit(FxParm parm)
		{
			if ((parm.valType & flagValType.time) != 0)
			{
				return "ms";
			}
			if ((parm.valType & flagValType.cycl) != 0)
			{
				return "Hz";
			}
			if ((parm.valType & flagValType.dB) != 0)
			{
				return "dB";
			}
			return "";
		}
	}
}
