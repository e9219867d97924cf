/*
 * Three result states, whose underlying values are 0, 1 and 2 in this order.
 */
using System;

[Serializable]
public enum figureSuccess
{
	OK,
	WIN,
	FAIL
}
