/*
 * Seven values; ROLL_L and ROLL_R here are separate from figure's values of the same name.
 */
using System;

[Serializable]
public enum subFigureEnum
{
	BIG,
	MID,
	SMALL,
	STOP,
	ROLL_L,
	ROLL_R,
	NOTHING
}
