/*
 * Shows the heroes won from a gacha draw. open expects an object array of [Gacha, List of Items,
 * again callback]. hide and reopen move the window to y 3000 and back to the origin instead of
 * destroying it. The hero list is filled a moment after instantiation through a delayed call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;

namespace view.ui
{
	public class PopHeroGetManager : PopManager
	{
		protected const string GETUI_PREFAB = "PopGetHeroMenu";
		protected GameObject window;
		protected PopHeroGetMenu menu;
		protected Gacha gacha;
		protected List<Item> heros;
		protected OnEvent buttonAgainClick;
		private OnEvent gachaShowClick;
		
		override public void open(System.Object arg)
		{
			if (arg != null)
			{
				object[] list = (object[])arg;
				if(list[2] != null){
					buttonAgainClick = (OnEvent)list[2];
				}

				openUI ((CYMEZO.Game.Gacha)list [0], (List<Item>)list [1]);
			}
		}

		public override void hide(System.Object arg)
		{
			if(window != null){
				window.transform.localPosition = new Vector3(0,3000,0);
			}
		}

		public override void reopen(System.Object arg)
		{
			if(window != null){
				window.transform.localPosition = new Vector3(0,0,0);
			}
		}


		public void openUI(CYMEZO.Game.Gacha gacha,List<Item> heros)
		{
			this.gacha = gacha;
			this.heros = heros;
			global::ui.UIManager.getInstance().openUI(new string[]{
				GETUI_PREFAB
			}, onOpenCompleted, new global::ui.OnInstantiateOver[]{
				onInstantiated
			}, anchor, true);
		}

		protected void onOpenCompleted(GameObject go){}

		/// <summary>
		/// Has to be called before showList runs for the handler to reach the menu.
		/// </summary>
		public void registGachaShow(OnEvent gachaShowClick){
			this.gachaShowClick = gachaShowClick;
		}

		protected void onInstantiated(GameObject window)
		{
			this.window = window; 
			if (null != this.window)
			{
				menu = this.window.GetComponent<PopHeroGetMenu>();
				menu.registAgainClick(buttonAgainClick);
				menu.SetGacha(gacha);
				menu.registCloseClick(close);
				// Unity's Invoke finds the method by its name string, so renaming showList breaks
				// this call silently.
				Invoke("showList",0.01f);
			}
		}

		private void showList()
		{
			menu.registGachaShowClick(gachaShowClick);
			menu.ShowList (heros);

		}
		
		override public void destory(System.Object arg)
		{
			if (menu != null)
			{
				menu.close();
			}
			UnityEngine.Object.Destroy(gameObject);
		}
		
	}
}
