/*
 * Builds one atlas material per hero ID by packing its textures into a single texture, keeps the
 * packed rects, and counts references per hero so the atlas and its material are destroyed once
 * the count falls to zero. handle works as a generation number: addRef hands it out and minusRef
 * ignores a release carrying a handle from before the last clear().
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroMaterialManager
{

    WeakReference[]			matLst;
    int[]					heroRefCount;
    Texture2D[]				heroTex;
    Dictionary<int, Rect[]> rectsDic;
    LinkedList<int>			texesToDestroy;

    int handle;
    const int TEXT_SIZE = 256;

    public HeroMaterialManager()
    {
        clear();
    }

    public int addRef(int heroID)
    {
        if (heroID >= 0 && heroID < heroRefCount.Length)
        {
            ++heroRefCount[heroID];
        }
        return handle;
    }

    /// <summary>
    /// Queued IDs are never removed, so every call revisits all of them; a destroyed texture
    /// compares equal to null through Unity's overloaded operator, and an ID whose count rose again
    /// is skipped.
    /// </summary>
    public void destoryQueue()
    {
        if (texesToDestroy.Count > 0)
        {
            foreach (int iter in texesToDestroy)
            {
                if (heroRefCount[iter] == 0 && heroTex[iter] != null)
                {
                    UnityEngine.Object.DestroyImmediate(heroTex[iter]);
                    UnityEngine.Object.DestroyImmediate((Material)matLst[iter].Target);
                }
            }
        }
    }

    public void minusRef(int heroID, int handle)
    {
        if (heroID >= 0 && heroID < heroRefCount.Length && this.handle == handle)
        {
            --heroRefCount[heroID];
            if (heroRefCount[heroID] == 0)
            {
                texesToDestroy.AddLast(heroID);

                destoryQueue();
            }
        }

    }

    public void clear()
    {
        if (heroTex != null)
        {
            for (int i = 0; i < heroTex.Length; i++)
            {
                if (heroTex[i] != null)
                {
                    UnityEngine.Object.Destroy(heroTex[i]);
                }
            }
        }

        // Bumping handle modulo 1024 makes handles from before the reset stop matching; for
        // example 1023 wraps to 0.
        handle++;
        handle%=1024;

        matLst = new WeakReference[1000];
        rectsDic = new Dictionary<int, Rect[]>();
        heroTex = new Texture2D[1000];
        heroRefCount = new int[1000];
        texesToDestroy = new LinkedList<int>();
    }

    public Material createShareMat(int heroID, Texture2D[] texes)
    {
        Texture2D mixedTex = new Texture2D(1024, 512, TextureFormat.ETC_RGB4, true);

        // PackTextures returns one rect per input texture, in input order, as normalized UV
        // coordinates in the atlas; only the first pack's rects are kept for a hero.
        Rect[] rects = mixedTex.PackTextures(texes, 0);

        if (!rectsDic.ContainsKey(heroID))
        {
            rectsDic.Add(heroID, rects);
        }

        Material mat = Resources.Load("material/generalHeroMaterial") as Material;

        if (mat != null)
        {
            mat = (Material)UnityEngine.Object.Instantiate(mat);
        }

        mat.mainTexture = mixedTex;
        // Apply with makeNoLongerReadable true uploads the atlas and frees its CPU-side copy, so
        // it has to follow PackTextures; the source textures are then unloaded because their
        // pixels now live in the atlas.
        mixedTex.Apply(false, true);

        foreach (Texture2D iter in texes)
        {
            Resources.UnloadAsset(iter);
        }

        matLst[heroID] = new WeakReference(mat);
        matLst[heroID].Target = mat;


        heroTex[heroID] = mixedTex;

        return mat;
    }

    public Material getShareMat(int heroID)
    {
        return (Material)matLst[heroID].Target;
    }

    public Rect[] getRects(int heroID)
    {
        return rectsDic[heroID];
    }

    public bool isHit(int heroID)
    {
        if (matLst[heroID] != null && matLst[heroID].IsAlive && heroTex[heroID] != null)
        {
            return true;
        }
        return false;
    }
}
