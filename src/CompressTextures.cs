/*
 * On Start, constructs a model.Configuration with both flags true and discards it.
 */
using UnityEngine;

public class CompressTextures : MonoBehaviour
{
    public CompressTextures()
    {
    }

    void Start()
    {
        new model.Configuration(true, true);
    }
}
