/*
 * Component carrying a control flag and an optional custom sign string.
 */
using UnityEngine;

public class CodeBuilderFlag : MonoBehaviour
{
    public bool NeedControl;
    
    public bool CutomSign;
    public string Sign = string.Empty;
}
