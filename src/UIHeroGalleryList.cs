/*
 * The hero gallery view holds references to its buttons, labels and tab sprites, and stores one
 * OnEvent callback per action through the register methods. Each protected click handler calls
 * UIButtonTools.onButtonClick, or onButtonCancel for close, and then the matching callback if one
 * is set. None of these handlers checks isOpenedUI(). Labels are blanked when opening completes,
 * and showTab marks one tab as selected.
 */
using UnityEngine;

public class UIHeroGalleryList : UIComponent {	

	public UILabel LabelNum;
	
	public UILabel labelRes;

	public GameObject rootSell;

	public GameObject[] tabButton;

	public GameObject confirmBtn;

	public GameObject btnSell;

	public GameObject btnBack;

	public GameObject btnGal;

	public GameObject rootFus;

	public GameObject btnFus;

	public GameObject btnChips;

	public GameObject btnSort;

	/// <summary>
	/// Sprite names for the tabs: element 0 is used for unselected tabs and element 1 for the
	/// selected one, as showTab applies them.
	/// </summary>
	private string[] tabName=new string[]{"biaoqian2","biaoqian1"};

	protected OnEvent buttonCloseClick;

	protected OnEvent buttonSortClick;

	protected OnEvent buttonItemClick;

	protected OnEvent buttonConfirmClick;

	protected OnEvent buttonTabClick;

	protected OnEvent buttonGalleryClick;

	protected OnEvent buttonSellClick;

	protected OnEvent buttonInfoClick;

	protected OnEvent buttonFusionClick;

	protected OnEvent buttonFragmentClick;

	protected OnEvent buttonChipsClick;

	public override void onOpenComplete() {

		// The null checks let the screen open when either label is unassigned. Both labels start
		// blank until setNum or setRes fills them.
		if(LabelNum!=null) LabelNum.text=string.Empty;

		if(labelRes!=null) labelRes.text=string.Empty;

		base.onOpenComplete();

	}

	public void setConfirmEnable(bool isEnable)
	{
		// A missing confirm button is ignored; otherwise its active state follows isEnable.
		if(confirmBtn != null)
			confirmBtn.SetActive(isEnable);
	}

	public void registerChipsClick(OnEvent buttonChipsClick) {
		
		this.buttonChipsClick = buttonChipsClick;

	}

	public void registerFragmentClick(OnEvent buttonFragClick){

		this.buttonFragmentClick = buttonFragClick;

	}

	public void registerFusionClick(OnEvent buttonFusionClick){

		this.buttonFusionClick = buttonFusionClick;

	}
	
	public void registerConfirmClick(OnEvent buttonConfirmClick) {


		this.buttonConfirmClick = buttonConfirmClick;

	}
	
	public void registerCloseClick(OnEvent buttonCloseClick) {
		
		this.buttonCloseClick = buttonCloseClick;
		
	}
	
	
	public void registerGalleryClick(OnEvent buttonGalleryClick) {
		
		this.buttonGalleryClick = buttonGalleryClick;
		
	}
	
	public void registerInfoClick(OnEvent buttonInfoClick) {
		
		this.buttonInfoClick = buttonInfoClick;
		
	}
	
	public void registerSellClick(OnEvent buttonSellClick) {
		
		this.buttonSellClick = buttonSellClick;
		
	}
	
	public void registerSortClick(OnEvent buttonSortClick) {
		
		this.buttonSortClick = buttonSortClick;
		
	}
	
	public void registerItemClick(OnEvent buttonItemClick) {
		
		this.buttonItemClick = buttonItemClick;
		
	}
	
	public void registerTabButton(OnEvent buttonTabClick)
	{
		this.buttonTabClick = buttonTabClick;
	}
	
	protected void onFragmentClick(object arg)
	{
		UIButtonTools.onButtonClick();
		
		if(buttonFragmentClick != null)
			buttonFragmentClick(arg);
		
		Debug.Log("onFragmentClick");
	}

	/// <summary>
	/// After the callback, a chips click also reports ON_FRAGMENTCLICK to the game's introduction
	/// manager. This update runs even when no callback is registered.
	/// </summary>
	protected void onHeroChipsClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonChipsClick != null)
			buttonChipsClick(arg);

		model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_FRAGMENTCLICK);
		
		Debug.Log("onHeroChipsClick");
		
	}

	protected void onFusionClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		// Fusion, confirm, close, info, gallery, sell, sort and item pass null to their callbacks.
		// Fragment, chips and tab forward the click argument.
		if(buttonFusionClick != null)
			buttonFusionClick(null);
		
		Debug.Log("onFusionClick");
		
	}
	
	protected void onConfirmClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonConfirmClick != null)
			buttonConfirmClick(null);
		
		Debug.Log("onConfirmClick");
		
	}

	protected void onCloseClick(object arg) {
		
		UIButtonTools.onButtonCancel();
		
		if(buttonCloseClick != null)
			buttonCloseClick(null);
		
		Debug.Log("onCloseClick");
		
	}
	
	protected void onHeroInfoClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonInfoClick != null)
			buttonInfoClick(null);
		
		Debug.Log("onHeroInfoClick");
		
		
	}
	
	protected void onHeroGalleryClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonGalleryClick != null)
			buttonGalleryClick(null);
		
		Debug.Log("onHeroGalleryClick");
		
	}
	
	protected void onHeroSellClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonSellClick != null)
			buttonSellClick(null);
		
		Debug.Log("onHeroSellClick");
		
	}
	
	protected void onSortClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonSortClick != null)
			buttonSortClick(null);
		
		Debug.Log("onSortClick");
		
	}
	
	protected void onItemClick(object arg) {
		
		UIButtonTools.onButtonClick();
		
		if(buttonItemClick != null)
			buttonItemClick(null);
		
		Debug.Log("onItemClick");
		
	}

	private void onTabClick(object arg)
	{
		UIButtonTools.onButtonClick();

		if(buttonTabClick!=null) buttonTabClick(arg);

		Debug.Log("onTabClick");
	}
	
	public void setNum(string num) {
	
		LabelNum.text = num;
		
	}

	public void setRes(int resNum) {
		
		// Appending string.Empty does not change the text, so 250 is shown as "250".
		labelRes.text = resNum.ToString() +string.Empty;
		
	}

	public void showTab(int index)
	{
		// Every tab is rewritten on each call, which resets the previous selection. An index
		// outside the array leaves all tabs unselected. Each tabButton entry needs a UISprite
		// component.
		for(int i=0;i<tabButton.Length;i++)
		{
			if(i==index)
			{
				tabButton[i].GetComponent<UISprite>().spriteName=tabName[1];
			}
			else
			{
				tabButton[i].GetComponent<UISprite>().spriteName=tabName[0];
			}
		}
	}
}
