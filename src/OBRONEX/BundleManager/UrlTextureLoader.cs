/*
 * Single component that downloads a texture from a URL in a coroutine and passes it to a callback,
 * or passes null when the request fails.
 */
using System;
using System.Collections;
using UnityEngine;

namespace OBRONEX.BundleManager
{
  public class UrlTextureLoader : MonoBehaviour
  {

    static GameObject objLoader;
    static UrlTextureLoader LOADER;

    // Use this for initialization
    void Start()
    {

    }
    string UrlSuffix()
    {
      // Adding the current ticks makes each request URL unique, so no cached response is returned.
      return "?=" + DateTime.Now.Ticks;
    }
    void CheckLocalFileExist()
    {
    }

    public void LoadTexture(string url, TextureLoadDone onDone)
    {
      var www = new WWW(url + UrlSuffix());
      StartCoroutine(waitUtilDone(www, onDone));
    }

    IEnumerator waitUtilDone(WWW url, TextureLoadDone onDone)
    {
      yield return url;
      if (onDone != null)
      {
        // A null or empty error means success; otherwise the callback gets null instead of a
        // texture.
        onDone(string.IsNullOrEmpty(url.error) ? url.texture : null);
      }
    }

    /// <summary>
    /// Builds a new hidden loader that survives scene loads whenever either static reference is
    /// gone, for example after the object has been destroyed.
    /// </summary>
    public static UrlTextureLoader getInstance()
    {
      if (objLoader == null || LOADER == null)
      {
        objLoader = new GameObject();

        objLoader.AddComponent<UrlTextureLoader>();

        LOADER = objLoader.GetComponent<UrlTextureLoader>();

        DontDestroyOnLoad(objLoader);
      }
      return LOADER;
    }
    Texture LoadLocalTexture(string path)
    {
      return null;
    }
    // Update is called once per frame
    void Update()
    {

    }
  }
}
