/*
 * Runs a button's status update whenever an event arrives that may change its unlock state: main
 * scene loaded, login, an RMB change, or experience gained. It registers itself with
 * ClientNotifier when constructed, and its owner unbinds it.
 */
using System;
using UnityEngine;
using model;

namespace COTK.Utils.Unlocker
{
	//主要关注等级提升或者vip等级提升，会导致按钮解锁。
	public class ButtonUnlockerListener
	{
		private Action updateButtonStatus;
		public ButtonUnlockerListener (Action update)
		{
			updateButtonStatus = update;
		    ClientNotifier.Instance ().Bind<ButtonUnlockerListener> (this);
		}
		
		[Observer(NotifyType.MainSceneLoadedOver)]
		public void OnMainSceneLoadedOver(GameEvent evt)
		{
			if (updateButtonStatus != null) {
				updateButtonStatus();
			}
		}
		
		[Observer(NotifyType.GamerLogin)]
		public void OnDataRefreshed(GameEvent evt){
			if (updateButtonStatus != null) {
				updateButtonStatus();
			}
		}
		
		[Observer(NotifyType.GamerChangeRMB)]
		public void onGamerChangeRMB(GameEvent evt){
			if(updateButtonStatus != null) {
				updateButtonStatus();
			}
		}
		
		[Observer(NotifyType.GamerGainExp)]
		public void OnGainExp(GameEvent evt){
			// The first event argument must be an int, and the update runs only when that value is
			// positive.
			int outcome = (int)evt.getArgs()[0];
			if(outcome > 0 && updateButtonStatus != null){
				updateButtonStatus();
			}
		}
		
	}
}
