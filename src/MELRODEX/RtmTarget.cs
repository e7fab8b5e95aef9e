namespace MELRODEX
{
	/// <summary>
	/// One entry of the ARRM Target list: the parameter (mod, type, par) that index names; index 0
	/// is off.
	/// </summary>
	public class RtmTarget
	{
		public int index;

		public int mod;

		public int type;

		public int par;

		private string text;

		public RtmTarget(int index, int mod, int type, int par, string text)
		{
			this.index = index;
			this.mod = mod;
			this.type = type;
			this.par = par;
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}
}
