/*
 * Behaviour for the first scene. On Start it logs GPU and processor info, requests a set of data
 * bundles, then loads scene index 1. The bundle requests are not awaited, so the scene switch does
 * not wait for them. titleStop and playOver only start the end tweens.
 */
using UnityEngine;
using model;
using Utils;
using CYMEZO.Game;
using OBRONEX.BundleManager;

public class ScenePreparer : MonoBehaviour
{
	private float startTime;
	
	public TweenAlpha startEfx;
	
	public TweenPosition endEfx;
	
	public TweenAlpha startTitle;
	
	public TweenPosition endTitle;
	
	public TweenAlpha logoEfx;
	
	public TweenPosition logoEndEfx;
	
	
	// Use this for initialization
	void Awake()
	{			
		Debug.Log("signal stored");
	}
	
	void PreloadAssetbundle<T>() 
	{
		// The bundle name is the type's simple name, so PreloadAssetbundle<HeroSource> requests a
		// bundle named HeroSource.
		string name = typeof(T).Name;
		OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(name, 
			delegate (AssetBundle ast)
			{
			}, false);
		
	}
	
	void Start() 
	{	
		UnityEngine.Debug.Log("start");
		
		UnityEngine.Debug.Log("gpu info: " + SystemInfo.graphicsDeviceName + " gpu id: " + SystemInfo.graphicsDeviceID);
		UnityEngine.Debug.Log("processor name : " + SystemInfo.processorType );
		
		PreloadAssetbundle<BattleSource>();
		PreloadAssetbundle<SpecialActivitySource>();
		PreloadAssetbundle<BulletSource>();
		PreloadAssetbundle<CampaignSource>();
		PreloadAssetbundle<FormationSource>();
		PreloadAssetbundle<GachaSource>();
		PreloadAssetbundle<HeroSource>();
		PreloadAssetbundle<ItemDropGroupSource>();
		PreloadAssetbundle<ItemSource>();
		PreloadAssetbundle<MobSource>();
		PreloadAssetbundle<QuestSource>();
		PreloadAssetbundle<RewardSource>();
		PreloadAssetbundle<ShopSource>();
		PreloadAssetbundle<SkillSource>();
		
		//load first
		enterGame();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void titleStop()
	{
		endTitle.Play();
	}
	
	public void playOver() 
	{
		logoEndEfx.Play();
	}
	
	public void enterGame() 
	{
		
		// Index 1 refers to the scene list in the build settings.
		Application.LoadLevel(1);
	}
	
}
