/*
 * Callback given the created 3D hero model; any implementation must assign both the machine and
 * adapter out parameters.
 */
using animation;
using COTK.Controllers;
using UnityEngine;

namespace view.renderer
{
	public delegate void OnModelCreateOver (GameObject heroModel3D,out AnimationStateMachine machine, out BaseAnimationStateAdapter adapter);
}
