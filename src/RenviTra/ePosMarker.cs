using System;
using System.Resources;
using System.Windows.Forms;
using WinMM.Midi;

namespace RenviTra
{
	/// <summary>
	/// Selects how a knob draws its position marker.
	/// </summary>
	[Serializable]
	public enum ePosMarker
	{
		Line,
		Circle
	}
}
