/*
 * Unity component holding a free-form debug string, shown in the inspector.
 */
using UnityEngine;

namespace COTK.Controllers.CharacterController
{
	public class BattleUnitInfo:MonoBehaviour
	{
		public string DebugInfo;
	}

}
