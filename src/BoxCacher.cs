/*
 * Component holding a constant and two counters, with empty Start and Update methods.
 */
using UnityEngine;

public class BoxCacher : MonoBehaviour
{
    private const int INTERV = 3;
    public BoxCacher()
    {
    }

    int currentInterv;
    int total = 150;

    void Start()
    {
    }

    void Update()
    {
    }
}
