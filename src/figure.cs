/*
 * Flight figure names, plus START, FINISH, NOTHING and two gate markers.
 */
using System;

[Serializable]
public enum figure
{
	ROLL_L,
	ROLL_R,
	LOOP,
	CUBAN_8,
	HALF_CUBAN_8,
	IMMELMAN,
	HUMPTY_DUMPTY,
	HUMMERHEAD,
	P_LOOP,
	START,
	FINISH,
	NOTHING,
	YELLOW_GATE,
	RED_GATE
	
}
