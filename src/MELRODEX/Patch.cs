namespace MELRODEX
{
	/// <summary>
	/// The values of one patch, gathered from every window. EditBufferDump sends them in the order
	/// they are declared here.
	/// </summary>
	public class Patch
	{
		public struct CabiParm
		{
			public bool onoff;

			public int parm1;

			public int parm2;

			public int parm3;
		}

		public struct ArrmParm
		{
			public int target;

			public int min;

			public int max;

			public int wave;

			public int sync;
		}

		public int PatchLevel;

		public int Tempo;

		public int PedalFunction;

		public CabiParm Cabi;

		public bool Efx1OnOff;

		public int Efx1Type;

		public int[] Efx1Parm = new int[4];

		public ArrmParm Arrm;
	}
}
