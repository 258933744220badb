/*
 * Empty component with no fields or methods of its own.
 */
using UnityEngine;
using OBRONEX.Framework.IntroSystem;

public class IntroDialog : MonoBehaviour 
{
}
