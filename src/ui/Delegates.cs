/*
 * UI lifecycle callbacks: some take no parameters, one takes a loaded-asset argument, and two
 * receive the window GameObject.
 */
using UnityEngine;

namespace ui
{
	public delegate void OnOpenUI ();

	public delegate void OnCloseUI ();

	public delegate void OnAssetLoadOver (object arg);

	public delegate void OnCloseComplete ();

	public delegate void OnInstantiateOver ( GameObject window );

	public delegate void OnOpenComplete ( GameObject window );
}
