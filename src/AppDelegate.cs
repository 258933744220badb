/*
 * Holds empty static signal hooks, SIGBUS and SIGSEGV numbers, and two 512-byte unmanaged buffers
 * allocated at type initialization.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using COTK.Plugin;

public class AppDelegate
{
	// for stack detour
	public static void StoreSignal()
	{
	}

	public static void RestoreSignal()
	{
	}

	private enum Signal
	{
		SIGBUS = 10,
		SIGSEGV = 11
	}

	static IntPtr sigbus = Marshal.AllocHGlobal(512);
	static IntPtr sigsegv = Marshal.AllocHGlobal(512);
}
