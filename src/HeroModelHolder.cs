/*
 * Tracks which hero material reference and animation clip set a model object uses, and gives them
 * back when it is reinitialised or destroyed. setID releases the previous hero's material
 * reference and destroys the renderer's shared mesh before storing the new IDs. setClip records
 * the clip set, and OnDestroy releases the material reference, the mesh and, if recorded, the clip
 * references.
 */
using UnityEngine;
using model;
using System.Collections.Generic;
using modelFactory;


public class HeroModelHolder : MonoBehaviour
{

    int heroID;
    int handle;


    string currentCharacter = null;
    List<string> requiredAnims = null;
    int clipHandle;


    bool isInit = false;
    void Start()
    {
    }

    void Update()
    {

    }

    public void setID(int heroID, int handle)
    {
        // Only after an earlier setID call is there a previous reference and mesh to give back, so
        // the first call skips the release.
        if (isInit)
        {
            GameManager.getInstance().getHeroMaterialManager().minusRef(this.heroID, this.handle);
            SkinnedMeshRenderer render = gameObject.GetComponent<SkinnedMeshRenderer>();
            DestroyImmediate(render.sharedMesh);
        }

        this.heroID = heroID;
        this.handle = handle;

        isInit = true;
    }

    public void setClip(string currentCharacter, List<string> requiredAnims, int clipHandle)
    {
        this.currentCharacter = currentCharacter;
        this.requiredAnims = requiredAnims;
        this.clipHandle = clipHandle;
    }

    void OnDestroy()
    {
        GameManager.getInstance().getHeroMaterialManager().minusRef(heroID, handle);
        SkinnedMeshRenderer render = gameObject.GetComponent<SkinnedMeshRenderer>();
        DestroyImmediate(render.sharedMesh);

        // currentCharacter stays null unless setClip was called, so clip references are released
        // only when they were recorded.
        if (currentCharacter != null)
        {
            modelFactory.CharacterGenerator.characterAnimClipsManager.minusRef(currentCharacter, requiredAnims, clipHandle);
        }
    }
}
