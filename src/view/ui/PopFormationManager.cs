/*
 * Shows a list of formations read from UIDataManager and returns the one the player picks. open
 * loads the source list and an optional pair of callbacks, then instantiates the panel. Choosing a
 * formation calls the set callback and then closes; the close callback runs when the menu finishes
 * closing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;

namespace view.ui
{
	public class PopFormationManager : PopManager
	{
		protected const string UI_PREFAB = "PopFormationList";
		protected PopFormationMenu menu;
		protected GameObject window;
		protected OnEvent setCallBack;
		protected OnEvent closeCallBack;
		public Transform parent;
		private model.Configuration config;
		private List<FormationSource> source;

		private void onOpenCompleted(GameObject go){}
		
		void onInstantiated(GameObject window)
		{
			this.window = window; 
			if (null != this.window)
			{
				menu = this.window.GetComponent<PopFormationMenu>();
				menu.registFormSetClick(onSetClick);
				menu.registCloseClick(close);
				menu.AddOnCloseComplete(onClose);
				initData();
			}
		}
		
		private void onClose()
		{
			if(closeCallBack != null)
			{
				closeCallBack(null);
			}
		}
		
		/// <summary>
		/// The choice goes to the caller before close starts, so the close callback runs after it.
		/// </summary>
		private void onSetClick(System.Object arg)
		{
			if(setCallBack != null)
			{
				setCallBack(arg);
			}
			close(null);
		}
		
		/// <summary>
		/// Both dictionaries are keyed by formation Name. Dictionary.Add throws on a repeated key,
		/// so names in the source list must be unique.
		/// </summary>
		private void initData()
		{
			if (null != menu && null != source)
			{
				Dictionary<string,string> name2desc = new Dictionary<string, string>();
				Dictionary<string,List<int>> name2pos = new Dictionary<string, List<int>>();
				for(int i = 0;i < source.Count;i++)
				{
					name2desc.Add(source[i].Name,source[i].Description);
					name2pos.Add(source[i].Name,source[i].SlotList);
				}
				menu.updateList(name2desc,name2pos);
			}
		}
		
		/// <summary>
		/// The formation list is fetched before the UI opens so initData can use it. Arguments are
		/// a List of [set callback, close callback], either of which may be null.
		/// </summary>
		override public void open(System.Object arg)
		{
			config = UIDataManager.getInstance().getConfig();
			source = UIDataManager.getInstance().getFormationSourceList();
			if (arg != null)
			{
				List<System.Object> list = (List<System.Object>)arg;
				if(list[0] != null)
				{
					setCallBack = (OnEvent)list[0];
				}
				if(list[1] != null)
				{
					closeCallBack = (OnEvent)list[1];
				}
			}
			global::ui.UIManager.getInstance().openUI(UI_PREFAB, new global::ui.OnOpenComplete(onOpenCompleted), new global::ui.OnInstantiateOver(onInstantiated), anchor);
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
