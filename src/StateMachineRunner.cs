using UnityEngine;
using COTK.Controllers.switchBehavior;
using model;

/// <summary>
/// Holds no state and does nothing per frame.
/// </summary>
public class StateMachineRunner : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

            
    }
}
