/*
 * Bit flags combined with OR; WahWin tests WahRouting on a parameter.
 */
using System;

namespace MELRODEX
{
	[Flags]
	public enum flagValType
	{
		cycl = 2,
		time = 1,
		dB = 4,
		LvGain = 0x10,
		RefTbl = 0x20,
		RefView = 0x40,
		TapDelay = 0x100,
		TapRate = 0x200,
		BpmSync = 0x400,
		Pedal = 0x800,
		WahRouting = 0x1000,
		AmpRouting = 0x2000
	}
}
