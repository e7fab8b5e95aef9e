/*
 * Tests how FxType shows a value through a parameter's views, offset and unit, and reads typed
 * text back; Read passes 7 as the value that unreadable text yields.
 */
using MELRODEX;
using Xunit;

namespace MELRODEX.Tests
{
	public class FxTypeTests
	{
		private static FxParm Parm(int offset, flagValType valType, params string[] views)
		{
			FxParm parm = new FxParm();
			parm.offset = offset;
			parm.valType = valType;
			parm.views = views;
			return parm;
		}

		private static string Disp(int value, FxParm parm)
		{
			string str = null;
			FxType.MakeDispString(ref str, value, parm);
			return str;
		}

		private static int Read(string str, FxParm parm)
		{
			int newv = -1;
			FxType.Validation(ref newv, str, parm, 7);
			return newv;
		}

		[Fact]
		public void ValuesShowAndReadBackThroughViewsOffsetsAndUnits()
		{
			FxParm routing = Parm(0, flagValType.RefView | flagValType.WahRouting, "Before", "After");
			Assert.Equal("After", Disp(1, routing));
			// Text is matched ignoring case and surrounding spaces.
			Assert.Equal(1, Read(" after ", routing));
			Assert.Equal(7, Read("Middle", routing));
			FxParm rate = Parm(1, flagValType.cycl);
			// Offset 1 shows stored 9 as 10Hz, and both "10Hz" and "10" read back as 9.
			Assert.Equal("10Hz", Disp(9, rate));
			Assert.Equal(9, Read("10Hz", rate));
			Assert.Equal(9, Read("10", rate));
			Assert.Equal(7, Read("fast", rate));
			FxParm time = Parm(0, flagValType.time);
			Assert.Equal("200ms", Disp(200, time));
			Assert.Equal(150, Read("150 ms", time));
			FxParm level = Parm(-12, flagValType.dB);
			// Offset -12: stored 12 shows 0dB, and -6dB reads back as 6.
			Assert.Equal("0dB", Disp(12, level));
			Assert.Equal(6, Read("-6dB", level));
			Assert.Equal("5", Disp(5, Parm(0, 0)));
		}
	}
}
