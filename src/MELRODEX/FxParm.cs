/*
 * Groups a parameter's name, numeric fields, view strings and flagValType bits.
 */
namespace MELRODEX
{
	public struct FxParm
	{
		public string name;

		public int init;

		public int max;

		public int rtm_max;

		public int dispMax;

		public int offset;

		public string[] views;

		public flagValType valType;
	}
}
