/*
 * Holds the left, top, right and bottom integer edges of a rectangle.
 */
namespace RenviTra
{
	internal struct RECT
	{
		public int left;

		public int top;

		public int right;

		public int bottom;
	}
}
