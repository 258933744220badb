/*
 * Draws a hero health bar as a fraction of a 150-pixel width. setBarSize sets the red or green
 * sprite straight to the new fraction, while the brown sprite starts at the old fraction and
 * Update shrinks it toward the new one each frame. CheckVisible counts calls and hides the bar
 * after more than 200 of them unless ResetVisibleTurn zeroes the count. The bar also hides itself
 * once the fraction is 0 and the brown bar has caught up.
 */
using UnityEngine;
using model;
using utils;

public class UIHeroBar : MonoBehaviour {

	/// <summary> 红蓝条初始化长度为150 </summary>
	private const int ORIGIN_LEN = 150;
	public UISprite redBar;
	public UISprite greenBar;
	public UISprite brownBar;
	private int redBarOriginLen;

	private int greenBarOriginLen;

	private float currentSize = 1f;

	private float brownSize = 1f;

	/// <summary> 棕黄条的速度 </summary>
	private float BrownBarSpeed = 0.01f;

	private bool isRed;
	
	private bool visible = true;

	private static readonly int hpUpdateTurnMax = 200;

	private Vector3 defaultSize;

	private int hpUpdateTurn;

	private const float ConstBarSpeed = 0.01f;

	private const float factor = 0.15f;

	private void Awake() {

		defaultSize = redBar.worldCorners[3] - redBar.worldCorners[0];
	}

	void Start () {

	}
	
	public Vector3 GetRelativeStartPosition() {
		return -defaultSize / 2;
	}

	public void ResetVisibleTurn() {
		hpUpdateTurn = 0;
	}
	
	public void CheckVisible() {

		if(IsVisible) {
			
			hpUpdateTurn ++;
			
			if(hpUpdateTurn > hpUpdateTurnMax) {			
				SetBarVisibel(false);
			}	
		}
	}

	public void setBarColor(bool isRed){
		this.isRed = isRed;
		if(isRed){
			redBar.gameObject.SetActive(true);
			greenBar.gameObject.SetActive(false);
		}
		else{
			redBar.gameObject.SetActive(false);
			greenBar.gameObject.SetActive(true);
		}
	}

	
	public void setBarSize(float size){

		brownSize = currentSize;
		if(brownBar != null){
			brownBar.width = (int)(brownSize * ORIGIN_LEN);
		}

		currentSize = size > 0 ? size : 0;

		// Speed scales with the drop, so a drop from 1 to 0.7 gives 0.01 * 0.3 / 0.15 = 0.02 per
		// frame. The brown bar therefore catches up in about 15 frames whatever the size of the
		// drop.
		BrownBarSpeed = ConstBarSpeed * (brownSize - currentSize) / factor;
		int width = (int)(currentSize * ORIGIN_LEN);
		if(isRed){
			redBar.width = width;
		}
		else{
			greenBar.width = width;
		}
	}
	
	public void SetBarVisibel(bool visible) {

		this.visible = visible;
		
		if(this.gameObject != null){

			this.gameObject.SetActive(visible);
		
			if(visible) {

				setBarColor(isRed);
				setBarSize(currentSize);

				
			}
		}
	}
	
	public bool IsVisible {
		get {
			return visible;
		}
	}

	void Update () {  
		if(brownSize > currentSize){
			brownSize -= BrownBarSpeed;
			if(brownSize < currentSize){
				brownSize = currentSize;
			}
			if(brownBar != null){
				brownBar.width = (int)(brownSize * ORIGIN_LEN);
			}
		}
		else if(currentSize <= 0){
			SetBarVisibel(false);
		}
	}
}
