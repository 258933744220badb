/*
 * When the component starts, finds the scene object named "toolBar". If Find returns null, reading
 * .transform throws.
 */
using UnityEngine;
using utils;
using model;

using OBRONEX.BundleManager;

public class MainUI : MonoBehaviour
{
	public MainUI ()
	{
	}
	
	private static readonly string TOOLUI = "toolBar";
	void Start ()
	{
		Transform toolBar = GameObject.Find (TOOLUI).transform;
	}
	
	
	
	
	void Update ()
	{
	}
}
