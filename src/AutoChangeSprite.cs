/*
 * On start, shows one of the listed sprite names, picked with the shared random generator.
 */
using UnityEngine;
using CYMEZO.UIData;

public class AutoChangeSprite : MonoBehaviour {

    public string[] spriteNames;

    public UISprite image;

    void Start()
    {
        int index = UIDataManager.getInstance().getRandom().Next() % spriteNames.Length;
        image.spriteName = spriteNames[index];
    }
}
