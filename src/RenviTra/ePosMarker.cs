/*
 * Serializable choice between Line and Circle; TotalWin's knob uses Line.
 */
using System;

namespace RenviTra
{
	[Serializable]
	public enum ePosMarker
	{
		Line,
		Circle
	}
}
