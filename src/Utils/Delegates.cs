/*
 * Declares two callback signatures: one for adding float-keyed turn-handler lists and one for
 * adding an effect GameObject.
 */
using animation;
using System.Collections.Generic;
using UnityEngine;

namespace utils
{
	public delegate void AddEvents ( Dictionary<float,List<TurnHandler>> handlers );

    public delegate void AddFxObj(GameObject fxObj);
}
