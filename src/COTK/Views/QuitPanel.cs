/*
 * Declares a panel type that adds nothing to UIComponent.
 */
using UnityEngine;

using DrasaNia.Framework;

namespace COTK.Views
{
	public class QuitPanel : UIComponent {

	}
}
