/*
 * Static helper whose returnOne method returns the constant string one.
 */
using UnityEngine;

public static class ZalvoVio
{
	public static string returnOne()
	{
		return "one";
	}
}
