/*
 * Inspector-set references to a battle scene's background, front layer and next-front position
 * marker.
 */
using UnityEngine;

public class SceneHolder : MonoBehaviour
{
    public GameObject background;
    public GameObject frontScene;
    public GameObject nextScenePos;
}
