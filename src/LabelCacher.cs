using UnityEngine;
using System.Collections.Generic;
using Models;
using COTK.Game;
using model;
using COTK.Models;

public class LabelCacher : MonoBehaviour 
{

    bool inited = false;
    HashSet<char> wordSet = new HashSet<char>();
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
