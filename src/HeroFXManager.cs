/*
 * Loads effect prefabs from Resources under "hero/FX/" and caches them by name, each name owning a
 * fixed slot in a weak-reference array so the prefab can be collected and later reloaded into the
 * same slot. clear() empties both the name table and the slot array.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class HeroFXManager
{
    Dictionary<string, int> fxInfo;
    WeakReference[] fxLst;
    int count;


    public HeroFXManager()
    {
        clear();
    }

    public void clear()
    {
        fxInfo = new Dictionary<string, int>();
        fxLst = new WeakReference[1000];
        count = 0;

    }

    public GameObject getFxObj(string fxName)
    {
        if (fxInfo.ContainsKey(fxName))
        {
            // A name keeps its slot after its prefab is collected, so the reload reuses that
            // index.
            if (fxLst[fxInfo[fxName]] == null || !(fxLst[fxInfo[fxName]].IsAlive))
            {
                GameObject obj = loadFxObj(fxName);
                fxLst[fxInfo[fxName]] = new WeakReference(obj);
                fxLst[fxInfo[fxName]].Target = obj;
            }

            return ((GameObject)fxLst[fxInfo[fxName]].Target);
        }
        else
        {
            GameObject obj = loadFxObj(fxName);
            int nextMovie = count;
            // A failed load registers nothing, so the slot at count stays empty and null is
            // returned; the next call retries the load.
            if (obj != null)
            {
                fxInfo.Add(fxName, nextMovie);
                WeakReference tar = new WeakReference(obj);
                tar.Target = obj;
                fxLst[nextMovie] = tar;
                count++;
            }
            else
            {
                Debug.LogError(fxName);
            }

            return fxLst[nextMovie] != null ? (GameObject)fxLst[nextMovie].Target : null;
        }
        
    }
    private GameObject loadFxObj(string fxName)
    {
        GameObject fxobj = Resources.Load("hero/FX/" + fxName) as GameObject;
        if (fxobj == null) Debug.Log(fxName);
        return fxobj;
    }
}
