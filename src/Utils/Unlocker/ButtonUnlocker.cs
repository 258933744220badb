/*
 * Keeps an NGUI button locked until its unlock condition holds. On the first LateUpdate where the
 * object has both a UIButtonMessage and a UISprite, it saves the button's click target and method
 * and redirects clicks to its own ShowConditionInfo. It also creates a listener that reruns the
 * status check on scene-load, login, RMB and experience events, and unbinds that listener on
 * destroy. A locked button is greyed, and a click shows the unlock hint. Once the button unlocks,
 * the original target and method are put back.
 */
using System;

using UnityEngine;

using model;
using COTK.Utils.Unlocker;
using COTK;
using utils;

namespace Utils.Unlocker
{
	//1. Add UnlockerCondition to a NGUI Button.
	//2. Grey-font and click will popup a message.
	[RequireComponent(typeof(UIButtonMessage))]
	public class ButtonUnlocker : MonoBehaviour
	{
		
		private static readonly float UPDATE_INTERVAL = 5f;

		private bool inited = false;
		
		UnityEngine.GameObject orgTarget;
		
		String orgMethod;
		
		//监听器
        COTK.Utils.Unlocker.ButtonUnlockerListener unlocker = null;

		bool binded = false;
		
		public bool IsUnlocked = true;
		
		public System.Action OnButtonUnlocked;
		
		/// <summary>
		/// Re-enabling the object rechecks its status, but only once the first LateUpdate setup has
		/// run.
		/// </summary>
		public void OnEnable(){
			if(inited){
				UpdateButtonStatus();	
			}
		}
		
		public void LateUpdate(){
			if(!inited){
				//先判断按钮是否存在。
				if( (gameObject.GetComponent<UIButtonMessage>() == null) || (gameObject.GetComponent<UISprite>() == null) ){
					return;
				}
				
				IsUnlocked = true;
				
				inited = true;
				//解锁检查器的标志。
				if(unlocker == null){
					unlocker = new ButtonUnlockerListener(UpdateButtonStatus);
				}
				
				if (gameObject.GetComponent<UIButtonMessage> () != null)
                {
					UIButtonMessage btn = gameObject.GetComponent<UIButtonMessage> ();
					// When no target is set, the button's own object is saved as the target to
					// restore.
					orgTarget = btn.target != null ? btn.target : gameObject;
					orgMethod = btn.functionName;
					//替换按钮的响应函数
					btn.target = gameObject;
					btn.functionName = "ShowConditionInfo";
				}
				
				UpdateButtonStatus();
			}
		}
		
		
		
		private void OnDestroy(){
			if(gameObject != null && unlocker != null){
                COTK.ClientNotifier.Instance().Unbind<COTK.Utils.Unlocker.ButtonUnlockerListener>(unlocker);
			}
		}
		
		private void UpdateButtonStatus(){
			if( gameObject != null ){

                if (unlocker != null && transform != null)
                {
					if(orgTarget == null) {
						UIButtonMessage btn = gameObject.GetComponent<UIButtonMessage> ();
						inited = true;
						orgTarget = btn.target;
						orgMethod = btn.functionName;
					}
					
					ButtonUnlockConfig config = GameManager.getInstance().getConfig().GetButtonUnlockConfig();
					// The lookup uses the game object name; for example, an object named btn1Arena
					// stays grey below gamer level 15.
					if( !config.IsUnlocked( gameObject.name ) ){
						NGUItools.SpriteChangeToGrey(gameObject, true);
						IsUnlocked = false;
					} else if(gameObject != null) {
						RestoreButton();
					}
				} else if (transform == null && unlocker != null) {
					COTK.ClientNotifier.Instance().Unbind<COTK.Utils.Unlocker.ButtonUnlockerListener>(unlocker);
				}
			}
		}
		
		//恢复按钮
		private void RestoreButton(){
			if(gameObject != null){
				
				if(gameObject.collider != null){
					gameObject.collider.enabled = true;
				}
				
				if(gameObject.GetComponent<UIButtonMessage>() != null){
					UIButtonMessage msg = gameObject.GetComponent<UIButtonMessage>();
					msg.target = orgTarget;
					msg.functionName = orgMethod;
				}
				
				NGUItools.SpriteChangeToColor(gameObject, Color.white, true);
				IsUnlocked = true;
				
				if(OnButtonUnlocked != null) {
					OnButtonUnlocked();
				}
			}
		}
		
		
		/// <summary>
		/// Clicks arrive here while the button is redirected. The status is refreshed first, so a
		/// button that unlocked without an event gets restored. Its OnClick is then sent again, so
		/// UIButtonMessage calls the original method.
		/// </summary>
		public void ShowConditionInfo(){
			if(gameObject != null){
				
				UpdateButtonStatus();
				
				ButtonUnlockConfig config = GameManager.getInstance().getConfig().GetButtonUnlockConfig();
				if( !config.IsUnlocked( gameObject.name ) ){
					TipsManager.GetInstance().ShowTips(config.GetConditionUnlockInfo(gameObject.name));
				} else {
					RestoreButton();
					
					gameObject.SendMessage("OnClick", gameObject);
					
				}
			}
		}
		
	}
}
