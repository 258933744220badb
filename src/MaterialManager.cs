/*
 * Caches materials by texture name, mapping each name to a slot in a fixed array handed out in
 * increasing order. Entries come from cloning a given material, storing a caller's material, or
 * copying a named Resources material and giving it the same-named texture; a name whose slot is
 * null is refilled in place. reset() forgets all entries without destroying them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class MaterialManager
{
    Dictionary<string, int> matInfo;
    Material[] matLst;
    int count;


    public MaterialManager()
    {
        reset();
    }

    public void reset()
    {
        matInfo = new Dictionary<string, int>();

        matLst = new Material[1000];
        count = 0;
    }

    public Material getShareMat(Material material, string texname)
    {
        if (matInfo.ContainsKey(texname))
        {
            {
                if (matLst[matInfo[texname]] == null && material != null)
                {
                    Material m = UnityEngine.Object.Instantiate(material) as Material;
                    matLst[matInfo[texname]] = m;
                }
            }
            return matLst[matInfo[texname]];
        }
        else
        {
            if (material != null)
            {
                Material m = UnityEngine.Object.Instantiate(material) as Material;
                int nextMovie = count;
                // If the clone is null nothing is registered, and the unfilled slot at count
                // yields null.
                if (m != null)
                {
                    matInfo.Add(texname, count);
                    matLst[nextMovie] = m;
                    count++;
                }
                return matLst[nextMovie];
            }
            else
            {
                return null;
            }
        }
    }


    // 缓存材质
	public void cacheSharedMaterial (string matName, string texname, Material toCache)
	{
		// The first material stored for a name wins; a later call only fills a slot that is empty.
		if ( matInfo.ContainsKey (texname))
		{
			if ( matLst[matInfo[texname]] != null)
			{
			}
			else
			{
				matLst[matInfo[texname]] = toCache;
			}
		}
		else
		{
	        int nextMovie = count;
	        matInfo.Add(texname, count);
	        count++;
	        matLst[nextMovie] = toCache;			
		}
	}

    public Material getShareMat(string matName, string texname)
    {
        if (matInfo.ContainsKey(texname))
        {
            {
                if (matLst[matInfo[texname]] == null)
                {
                    // Copying the loaded asset keeps edits off the shared resource; this refill
                    // path does not reassign the texture.
                    Material m = new Material(Resources.Load(matName, typeof(Material)) as Material);
                    matLst[matInfo[texname]] = m;
                }
            }
            return matLst[matInfo[texname]];
        }
        else
        {
            Material m = new Material(Resources.Load(matName, typeof(Material)) as Material);
            int nextMovie = count;
            if (m != null)
            {
                matInfo.Add(texname, count);
                // The texture is loaded by the same name used as the cache key and applied only
                // when found.
                Texture2D t = (Texture2D)Resources.Load(texname);
                if (t != null)
                {
                    m.mainTexture = t;
                }
                matLst[nextMovie] = m;
                count++;
            }
            return matLst[nextMovie];
        }
    }
}
