/*
 * Holds an integer X, Y coordinate pair.
 */
namespace RenviTra
{
	internal struct POINT
	{
		public int X;

		public int Y;
	}
}
