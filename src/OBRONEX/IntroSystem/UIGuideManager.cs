/*
 * Runs intro-guide UI through one lazily created component that survives scene loads. It narrows
 * the tagged UICamera's event mask to the guide layer so that only the guided button or drag items
 * get input, and later restores the mask cached on the first GetUICamera call. Click and press
 * guides spawn a shield prefab whose ShieldClickable passes events on to the button. Update keeps
 * the highlight on a moving button and loops the drag finger. Dialogs and animation lists advance
 * through callbacks, and each kind of guide keeps its state in shared fields, so only one of each
 * runs at a time.
 */
using UnityEngine;
using System;
using COTK.Models;
using COTK.Helpers;
using COTK.Game;
using System.Collections.Generic;

namespace OBRONEX.IntroSystem
{
	// UI引导管理器
	public class UIGuideManager : MonoBehaviour
	{
		// resources文件名
		static readonly string UIROOT = "UIROOT";
		/// <summary>
		/// Paths handed to Resources.Load below; for a missing asset Load returns null and the
		/// Instantiate that follows fails.
		/// </summary>
		static readonly string SHIELD_PATH = "prefabs/shield";
		static readonly string HILIGHT_PARTICLES = "FX/yuanquan";
		static readonly string PRESS_PARTICLES = "FX/anzhu";
		static readonly string ANIME_PLAYER = "prefabs/animePlayer";
		static readonly string BLACK_SHIELD_PATH = "prefabs/UIBlackMask";
		static readonly string DRAG_FINGER_PATH = "FX/anzhuyidong";
		
		// 借助监听ui camera事件触发引导
		static UIGuideManager manager;
		/// <summary>
		/// Builds the component on a new GameObject marked DontDestroyOnLoad; Unity's null check
		/// also rebuilds it on next access if the object was destroyed.
		/// </summary>
		public static UIGuideManager INSTANCE
		{
			get
			{
				if(manager == null)
				{
					GameObject go = new GameObject();
					go.name = "UIGuideManager";
					GameObject.DontDestroyOnLoad(go);
					go.AddComponent<UIGuideManager>();
					manager = go.GetComponent<UIGuideManager>();
				}
				return manager;
			}
		}
		
		private UIGuideManager()
		{
		}
		
		/// <summary>
		/// Only the guide layer's bit is set: for a guide layer of index 8 the value is 1 &lt;&lt;
		/// 8 = 256, so only objects on that layer receive UI events.
		/// </summary>
		void SwitchUICameraToGuide()
		{
			UICamera cam = GetUICamera();
			cam.eventReceiverMask = new LayerMask()
			{ 
				value = 1 << LayerMask.NameToLayer (LayerConstants.GUIDE_LAYER)
			};
		}
		
		/// <summary>
		/// Puts back the mask cached by the first GetUICamera call; if no guide changed it yet,
		/// that first call caches the current mask, which is restored unchanged.
		/// </summary>
		void SwitchUICameraToNormal()
		{
			UICamera cam = GetUICamera();
			cam.eventReceiverMask = uiMask;
		}
		
		/// <summary>
		/// Finds the tagged camera once and captures its original mask and thresholds before any
		/// guide alters them; later calls return the cached camera.
		/// </summary>
		UICamera GetUICamera()
		{
			if (uiCamera == null)
			{
				uiCamera = GameObject.FindWithTag (TagConstants.UICAM_TAG).GetComponent<UICamera> ();
				uiMask = uiCamera.eventReceiverMask;
				clickThreshold = uiCamera.mouseClickThreshold;
				touchThreshold = uiCamera.touchClickThreshold;
				orgMouseDragThreshold = uiCamera.mouseDragThreshold;
				orgTouchDragThreshold = uiCamera.touchDragThreshold;
			}
			return uiCamera;
		}
		
		GameObject uiRoot;
		UICamera uiCamera;
		LayerMask uiMask;
		
		float clickThreshold;
		float touchThreshold;
		float orgMouseDragThreshold;
		float orgTouchDragThreshold;
		
		/// <summary>
		/// Set on shield press and read on release; it starts at 0, which the release handler
		/// treats as no press yet.
		/// </summary>
		float pressStartTime;
		
		/// <summary>
		/// Dialog state shared by PlayDialog and Next; index is the task shown, and a new
		/// PlayDialog call replaces all of it.
		/// </summary>
		List<DialogTask> tasks;
		Action onDialogsOver;
		UIDailog dailog;
		int index = 0;
		
		/// <summary>
		/// While set, Update moves hilightObj and shieldBtn onto targetButton; ResetShield clears
		/// all four.
		/// </summary>
		bool isHighlighting = false;
		Transform targetButton;
		Transform hilightObj;
		Transform shieldBtn;
		GameObject blackMask;
		Vector3 maskRootScale;
		GameObject target;
		bool isMaskEnable;
		Vector3 oldPosition;
		
		/// <summary>
		/// The finger moves from startPos to endPos over totalTime seconds and restarts each cycle
		/// while showDragEffect is set.
		/// </summary>
		GameObject dragEffect;
		GameObject dragTo;
		GameObject toDrag;
		Vector3 startPos;
		Vector3 endPos;
		float startTime;
		float totalTime;
		bool showDragEffect = false;
		
		public void Update()
		{
			if(isHighlighting)
			{
				if(hilightObj != null && targetButton != null && hilightObj.transform.position != targetButton.position)
				{
					hilightObj.transform.position = targetButton.position;
					shieldBtn.transform.position = targetButton.position;
				}
				else
				{
					isHighlighting = true;
				}
			}
			
			if(showDragEffect)
			{
				// Wraps elapsed time into one cycle: with totalTime 1 and 2.3 s elapsed, delta
				// becomes 0.3 and the finger sits 30% of the way to endPos.
				float delta = Time.time - startTime;
				while(delta > totalTime)
				{
					delta -= totalTime;
				}
				Vector3 curPos = startPos + (endPos - startPos) * (delta / totalTime);
				dragEffect.transform.position = curPos;
			}
		}
		
		void CheckUIRoot()
		{
			if(uiRoot == null)
			{
				uiRoot = GameObject.FindWithTag(UIROOT);
			}
		}
		
		/// <summary>
		/// Needs at least one UIWidget under the button; with none it only logs an error and
		/// changes nothing.
		/// </summary>
		public void ShowBlackMask(Transform button, bool isCircle = false, Action onButtonClicked = null)
		{
			UIWidget[] widgets = button.GetComponentsInChildren<UIWidget>();
			if(widgets.Length > 0)
			{
				isMaskEnable = true;
				target = button.gameObject;
				GameObject root = GameObject.FindWithTag(UIROOT);
				GameObject blackShield;
				// The mask is made once and reused, and HideBlackMask only deactivates it.
				if(blackMask == null)
				{
					blackMask = GameObject.Instantiate(Resources.Load(BLACK_SHIELD_PATH)) as GameObject;
					blackShield = blackMask;
					maskRootScale = blackMask.GetComponent<UIBlackMask>().maskRoot.transform.localScale;
				}
				else
				{
					blackShield = blackMask;
				}
				blackShield.SetActive(true);
				blackShield.transform.parent = root.transform;
				blackShield.transform.localScale = Vector3.one;

				UIBlackMask blackMgr = blackShield.GetComponent<UIBlackMask>();
				GameObject currentRoot = blackMgr.maskRoot;
				if(isCircle)
				{
					blackMgr.maskRect.SetActive(false);
					blackMgr.maskCircle.SetActive(true);
				}
				else
				{
					blackMgr.maskRect.SetActive(true);
					blackMgr.maskCircle.SetActive(false);
				}
				
				Vector3 oldTargetPos = button.transform.position;
				Vector3 newTargetPos = oldTargetPos;
				// Gives the button a world z one less than the mask root's, keeping x and y; the
				// saved position is restored by HideBlackMask.
				newTargetPos.z = currentRoot.transform.position.z - 1;
				button.transform.position = newTargetPos;
				Vector3[] corners = new Vector3[4];
				for(int i=0; i<4; i++)
				{
					corners[i] = widgets[0].worldCorners[i];
				}
				// Corner 0 keeps the smallest x and y, corner 2 the largest: widgets spanning x 0
				// to 0.2 and 0.1 to 0.5 give a box from 0 to 0.5.
				foreach(UIWidget widget in widgets)
				{
					corners[0] = new Vector3(widget.worldCorners[0].x < corners[0].x ? widget.worldCorners[0].x : corners[0].x,
					                  widget.worldCorners[0].y < corners[0].y ? widget.worldCorners[0].y : corners[0].y,
					                  corners[0].z);
					corners[2] = new Vector3(widget.worldCorners[2].x > corners[2].x ? widget.worldCorners[2].x : corners[2].x,
					                  widget.worldCorners[2].y > corners[2].y ? widget.worldCorners[2].y : corners[2].y,
					                  corners[2].z);
				}

				Vector3 pos = (corners[0] + corners[2]) / 2;
				pos.z = currentRoot.transform.position.z;
				currentRoot.transform.position = pos;
				oldPosition = oldTargetPos;
				// Scales the mask root to the box size relative to 0.32 world units; a 0.64-wide
				// box doubles the x scale. It multiplies the prefab's original scale, so repeated
				// calls do not compound.
				currentRoot.transform.localScale = new Vector3(maskRootScale.x * (corners[2].x - corners[0].x) / 0.32f, 
				                                               maskRootScale.y * (corners[2].y - corners[0].y) / 0.32f, 1);
			}
			else
			{
				Debug.LogError("no widget");
			}
		}
		
		/// <summary>
		/// Needs an earlier successful ShowBlackMask, which sets blackMask and target.
		/// </summary>
		public void HideBlackMask()
		{
			blackMask.SetActive(false);
			target.transform.position = oldPosition;
		}
		
		/// <summary>
		/// Narrows input to the guide layer, covers the screen with a shield and marks the button
		/// with particles. A shield click resets the guide and then, unless ignoreButtonEvent is
		/// set, passes OnClick on to the button.
		/// </summary>
		public void SetClickButtonHighlight(Transform button, Action onButtonClicked, 
		                                    float sizeScale = 1f, bool ignoreButtonEvent = false, bool allowCancle = false, bool needMask = true)
		{
			CheckUIRoot();
			isHighlighting = true;

			button.gameObject.layer = LayerMask.NameToLayer(LayerConstants.GUIDE_LAYER);
			// Called before the mask is overwritten so that on first use the original mask is
			// cached; it also fills the uiCamera field read below.
			UICamera ui = GetUICamera();
			ui.eventReceiverMask = new LayerMask()
			{ 
				value = 1 << LayerMask.NameToLayer (LayerConstants.GUIDE_LAYER)
			};
			
			GameObject shld  = GameObject.Instantiate(Resources.Load(SHIELD_PATH),
			                                          button.position,
			                                          Quaternion.identity) as GameObject;
			shld.layer = LayerMask.NameToLayer(LayerConstants.GUIDE_LAYER);
			shld.transform.parent = uiRoot.transform;
			// Places the shield 50 units along the camera's forward from the camera's local
			// position.
			shld.transform.localPosition = uiCamera.transform.localPosition + (50 * uiCamera.transform.forward);
			shld.transform.localScale = Vector3.one * sizeScale;
			
			ShieldClickable clickable = shld.GetComponent<ShieldClickable>();
			// Puts the clickable part over the button at the shield's depth, then 10 units back
			// along the camera's forward.
			Vector3 pos = button.position;
			pos.z = shld.transform.position.z;
			clickable.transform.position = pos;
			clickable.transform.localPosition -= 10 * uiCamera.transform.forward;
			shieldBtn = clickable.transform;
			
			GameObject highlight = GameObject.Instantiate(Resources.Load(HILIGHT_PARTICLES))
				as GameObject;
			highlight.transform.position = button.position;
			highlight.transform.parent = shld.transform;
			TransformHelper.ReAssignMaterial(highlight.transform);
			RenderQueuePromoter.PromoteRendererQueue(highlight.transform, 500);
			hilightObj = highlight.transform;
			targetButton = button;
			
			if(allowCancle)
			{
				clickable.SetMaskEnable(!allowCancle);
				clickable.SetOnShieldCanceled(() => {
						ResetShield(onButtonClicked, shld);
						model.GameManager.getInstance().introductionManager.CancelCurrentStep();
					});
			}

			if(!needMask)
			{
				clickable.SetMaskEnable(needMask);
			}

			clickable.SetOnClick(() => {
					// ResetShield runs first, so the button is back on the UI layer with the mask
					// restored when its OnClick handler runs.
					ResetShield(onButtonClicked, shld);
					if(!ignoreButtonEvent)
					{
						button.SendMessage("OnClick", clickable);
					}
				});
		}
		
		/// <summary>
		/// Restores the original mask and returns the button to the UI layer. It clears what Update
		/// follows, runs the callback, then destroys the shield and its child particles at frame
		/// end.
		/// </summary>
		void ResetShield(Action onButtonClicked, GameObject shld)
		{
			uiCamera.eventReceiverMask = uiMask;
			hilightObj = null;
			if(targetButton != null)
				targetButton.gameObject.layer = LayerMask.NameToLayer(LayerConstants.UILAYER);
			targetButton = null;
			shieldBtn = null;
			isHighlighting = false;
			if(onButtonClicked != null)
				onButtonClicked();
			Destroy(shld);
		}
		
		/// <summary>
		/// Uses the first UIAnchor whose side is Center; if none exists, the player stays
		/// unparented, nothing plays and onPlayedOver is not called.
		/// </summary>
		public void PlayAnime(List<string[]> animePath,
		                      Action onPlayedOver)
		{
			CheckUIRoot();
			UIAnchor[] anchors = uiRoot.transform.GetComponentsInChildren<UIAnchor>();
			GameObject go = GameObject.Instantiate(Resources.Load(ANIME_PLAYER)) as GameObject;
			AnimePlayer player = go.GetComponent<AnimePlayer>();
			foreach(UIAnchor anchor in anchors)
			{
				if(anchor.side == UIAnchor.Side.Center)
				{
					go.transform.parent = anchor.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.zero;
					PlayAnimeOfIndex(player, anchor, animePath, 0, onPlayedOver);
					break;
				}
			}
		}
		
		/// <summary>
		/// Steps chain through the player's turn-next callback. With two entries it plays 0 and 1,
		/// then at index 2 frees the player and calls onPlayedOver, which must not be null. An
		/// empty list goes straight to cleanup.
		/// </summary>
		void PlayAnimeOfIndex(AnimePlayer player, UIAnchor center, List<string[]> animePath, int animIndex, Action onPlayedOver)
		{
			if (animIndex < animePath.Count)
			{
				string[] guide = animePath[animIndex];
				player.SetNextAnime(guide);
				RenderQueuePromoter.SetRendererQueue(player.transform, 3000, 150);
				player.SetTurnNext(() =>
				                   {
					if(animIndex < animePath.Count)
					{
						PlayAnimeOfIndex(player, center, animePath, animIndex + 1, onPlayedOver);
					}
				});
			}
			else
			{
				player.ClearResource();
				Destroy(player.gameObject);
				onPlayedOver();
			}
		}
		
		/// <summary>
		/// With null or empty tasks the dialog still opens, but no task is applied and no click
		/// handler is set, so onDialogsOver never runs.
		/// </summary>
		public void PlayDialog(List<DialogTask> tasks, System.Action onDialogsOver)
		{
			CheckUIRoot();
			this.tasks = tasks;
			this.onDialogsOver = onDialogsOver;
			GameObject go = GameObject.Instantiate(Resources.Load("GUI/UIDialog/UIDialog")) as GameObject;
			go.transform.parent = uiRoot.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			TransformHelper.ReAssignMaterial(go.transform);
			UIDailog dailog = go.GetComponent<UIDailog>();
			this.dailog = dailog;
			if(tasks != null && tasks.Count > 0)
			{
				dailog.Apply(this.tasks.ToArray()[0]);
				dailog.RegistOnClick(Next);
				index = 0;
			}
		}
		
		/// <summary>
		/// With three tasks, clicks move index to 1 and 2; the third click reaches 3, calls
		/// onDialogsOver, then closes the dialog.
		/// </summary>
		void Next()
		{
			index ++;
			if(index == tasks.Count)
			{
				if(onDialogsOver != null)
				{
					onDialogsOver();
				}
				dailog.Close();
			}
			else
			{
				dailog.Apply(tasks.ToArray()[index]);
				dailog.RegistOnClick(Next);
			}
		}
		
		/// <summary>
		/// Throws unless both objects have a UIDragDropItem, before any effect or layer change. The
		/// finger loops every second, both objects move to the guide layer with their
		/// UIButtonMessage components off, and input is narrowed.
		/// </summary>
		public void ShowDragTutorial(GameObject toDrag, GameObject dragTo, Action onDragOver, float timeOut = -1)
		{
			this.toDrag = toDrag;
			this.dragTo = dragTo;
			UIDragDropItem toDragDD = toDrag.GetComponent<UIDragDropItem>();
			UIDragDropItem dragToDD = dragTo.GetComponent<UIDragDropItem>();
			if(toDragDD == null || dragToDD == null)
			{
				throw new Exception("dragdrop item is null");
			}
			
			dragEffect = GameObject.Instantiate(Resources.Load(DRAG_FINGER_PATH)) as GameObject;
			TransformHelper.ReAssignMaterial(dragEffect.transform);
			RenderQueuePromoter.PromoteRendererQueue(dragEffect.transform, 50);
			
			startPos = toDrag.transform.position;
			endPos = dragTo.transform.position;
			
			startTime = Time.time;
			totalTime = 1.0f;
			showDragEffect = true;
			
			toDrag.layer = LayerMask.NameToLayer(LayerConstants.GUIDE_LAYER);
			dragTo.layer = LayerMask.NameToLayer(LayerConstants.GUIDE_LAYER);
			
			UIButtonMessage[] toDragMsgs = toDrag.GetComponentsInChildren<UIButtonMessage>();
			UIButtonMessage[] dragToMsgs = dragTo.GetComponentsInChildren<UIButtonMessage>();
			foreach(UIButtonMessage msg in toDragMsgs)
			{
				msg.enabled = false;
			}
			foreach(UIButtonMessage msg in dragToMsgs)
			{
				msg.enabled = false;
			}
			
			SwitchUICameraToGuide();
			// Only a drop onto dragTo ends the tutorial, through CancelDrag and then onDragOver;
			// drops elsewhere leave it running.
			toDragDD.OnDropReleased = (GameObject obj) => {
				if(obj == dragTo)
				{
					CancelDrag();
					if(onDragOver != null)
					{
						onDragOver();
					}
				}
			};
		}
		
		/// <summary>
		/// Also aborts a running tutorial. It re-enables every UIButtonMessage under both objects,
		/// whatever their earlier state, and then restores the camera mask.
		/// </summary>
		public void CancelDrag()
		{
			if(dragEffect != null)
			{
				Destroy(dragEffect);
			}
			
			showDragEffect = false;
			
			if(toDrag != null && dragTo != null)
			{
				toDrag.layer = LayerMask.NameToLayer(LayerConstants.UILAYER);
				dragTo.layer = LayerMask.NameToLayer(LayerConstants.UILAYER);
				
				UIButtonMessage[] toDragMsgs = toDrag.GetComponentsInChildren<UIButtonMessage>();
				UIButtonMessage[] dragToMsgs = dragTo.GetComponentsInChildren<UIButtonMessage>();
				foreach(UIButtonMessage msg in toDragMsgs)
				{
					msg.enabled = true;
				}
				foreach(UIButtonMessage msg in dragToMsgs)
				{
					msg.enabled = true;
				}
			}
			SwitchUICameraToNormal();
		}
		
		/// <summary>
		/// Same shield setup as a click guide, but with the mask off and press particles. A press
		/// removes the particles at once and sends OnPress true.
		/// </summary>
		public void SetButtonOnPress(Transform button, Action onPressFinished, float sizeScale = 1f, float pressTime = 0f)
		{
			CheckUIRoot();
			button.gameObject.layer = LayerMask.NameToLayer (LayerConstants.GUIDE_LAYER);
			UICamera ui = GetUICamera();
			ui.eventReceiverMask = new LayerMask() 
			{ 
				value = 1 << LayerMask.NameToLayer (LayerConstants.GUIDE_LAYER)
			};
			
			GameObject shld  = GameObject.Instantiate(Resources.Load(SHIELD_PATH),
			                                          button.position, 
			                                          Quaternion.identity) as GameObject;
			shld.layer = LayerMask.NameToLayer (LayerConstants.GUIDE_LAYER);
			shld.transform.parent = uiRoot.transform;
			shld.transform.localPosition = uiCamera.transform.localPosition + (50 * uiCamera.transform.forward);
			shld.transform.localScale = Vector3.one * sizeScale;
			
			ShieldClickable clickable = shld.GetComponent<ShieldClickable>();
			clickable.SetMaskEnable(false);
			Vector3 pos = button.position;
			pos.z = shld.transform.position.z;
			clickable.transform.position = pos;
			clickable.transform.localPosition -= 10 * uiCamera.transform.forward;
			shieldBtn = clickable.transform;
			
			GameObject highlight = GameObject.Instantiate(Resources.Load(PRESS_PARTICLES))
				as GameObject;
			highlight.transform.position = button.position;
			highlight.transform.parent = shld.transform;
			TransformHelper.ReAssignMaterial(highlight.transform);
			RenderQueuePromoter.PromoteRendererQueue(highlight.transform, 500);
			hilightObj = highlight.transform;
			targetButton = button;
			
			clickable.SetOnPressed(() => {
				if(button != null)
				{
					GameObject.DestroyImmediate(highlight);
					button.SendMessage("OnPress", true);
					pressStartTime = Time.time;
				}
			});
			clickable.SetOnReleased(() => {
				if(button != null)
				{
					// With pressTime 2, a 1.5 s hold does nothing and the shield stays for another
					// try, while a 2.5 s hold sends OnPress false, runs the callback and destroys
					// the shield.
					if(Time.time - pressStartTime > pressTime && pressStartTime > 0)
					{
						button.SendMessage("OnPress", false);
						if(onPressFinished != null)
							onPressFinished();
						Destroy(shld);
					}
				}
			});
		}
	}
}
