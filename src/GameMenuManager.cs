/*
 * Lazily created singleton that caches the main camera's screen size. initMenu must run first, or
 * the getters return 0.
 */
using UnityEngine;
using model;
using utils;
using DrasaNia.Framework;
using CYMEZO.Game;

public class GameMenuManager
{
	private float screenWidth;
	private float screenHeight;
	private static GameMenuManager INSTANCE;

	public GameMenuManager ()
	{
	}
	
	public void initMenu ()
	{
		screenWidth = Camera.mainCamera.GetScreenWidth ();
		screenHeight = Camera.mainCamera.GetScreenHeight ();

	}
	
	
	public float getScreenWidth ()
	{
		return screenWidth;
	}
	
	public float getScreenHeight ()
	{
		return screenHeight;
	}
	
	public static GameMenuManager getInstance ()
	{
		// Created on the first call; later calls return that same shared instance.
		if (INSTANCE == null)
			INSTANCE = new GameMenuManager ();
		return INSTANCE;
	}
}
