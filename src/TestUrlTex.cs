/*
 * Loads a texture from a URL and, when it arrives, puts it on this object's renderer and wraps it
 * in a one-sprite atlas for the assigned UISprite. TexToAtlas builds a new atlas object with an
 * Unlit/Transparent Colored material and a single sprite entry covering the whole texture.
 */
using UnityEngine;
using OBRONEX.BundleManager;

public class TestUrlTex : MonoBehaviour {
	public UISprite sprite=null;
	// Use this for initialization
	void Start () {
        UrlTextureLoader loader = UrlTextureLoader.getInstance();
        loader.LoadTexture("http://imgcache.qq.com/music/photo/mid_singer_300/3/v/001y0yoo317d3v.jpg", OnTexLoadDone);
	}

    void OnTexLoadDone(Texture2D tex)
    {
        // A failed load arrives as null, and nothing is changed in that case.
        if (tex == null)
            return;
        renderer.material.mainTexture = tex;
        sprite.atlas = TexToAtlas(tex);
        sprite.spriteName = "Sprite";
    }
	
	public UIAtlas TexToAtlas(Texture2D tex)
	{
		GameObject atlasObj=new GameObject("aaaaa");
		UIAtlas atlas=atlasObj.AddComponent<UIAtlas>();
		Material mat=new Material(Shader.Find("Unlit/Transparent Colored"));
		mat.mainTexture=tex;
		atlas.spriteMaterial=mat;
		// The single sprite spans the full texture from the origin; a 256x128 image gives one
		// 256x128 entry.
		UISpriteData spriteinfo=new UISpriteData();
		spriteinfo.x=0;
		spriteinfo.y=0;
		spriteinfo.width=tex.width;
		spriteinfo.height=tex.height;
		atlas.spriteList=new System.Collections.Generic.List<UISpriteData>();
		atlas.spriteList.Add(spriteinfo);
		return atlas;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
