/*
 * Opens the end-of-battle dialogs. Each method instantiates a dialog prefab from the shared
 * UIPrefabs, places it under the center anchor, fills its labels and wires its callbacks. The
 * defeat path forms a loop. OpenReviveDialog offers whichever revives are still allowed. Its
 * give-up path goes through OpenLoseConfirmDialog when loot is at stake, cancelling that returns
 * to OpenReviveDialog, and OpenFinalLoseDialog ends the loop by calling giveUP.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CYMEZO.Game;

using COTK.Models;
using COTK.Views.GUI;
namespace COTK.Controllers.LineBattle
{
	public class BattleResultUIManager
	{
		UIPrefabs prefabs;
		UIAnchor center;

		public BattleResultUIManager ( UIPrefabs prefabs, UIAnchor center )
		{
			this.prefabs = prefabs;
			this.center = center;
		}

		public void OpenJJCWinDialog ( System.Action okCallback, int rank, int up = 0, int pvpToken = 0 )
		{
			UIJJCWin dialog = GameObject.Instantiate ( prefabs.jjcWinDialog ) as UIJJCWin;
			// Assigning parent keeps the world transform, so local position and scale are reset
			// afterwards to center the dialog at its own size under the anchor.
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;

			dialog.SetRankLabel ( rank );
			dialog.SetUpRank ( up );
			dialog.SetJJCPointLabel ( pvpToken );
			dialog.SetOKCallBack ( okCallback );
		}

		public void OpenLegendWinDialog ( System.Action okCallback )
		{
			UILegendWin dialog = GameObject.Instantiate ( prefabs.legendWinDialog ) as UILegendWin;
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;
			// Wraps okCallback so the dialog object is destroyed first and then the caller's
			// callback runs.
			dialog.SetOKCallBack ( () => {
				GameObject.Destroy ( dialog.gameObject );
				okCallback ();
			} );
		}

		public void OpenJJCLoseDialog ( System.Action okCallback, int rank, int pvpToken = 0 )
		{
			UIJJCLose dialog = GameObject.Instantiate ( prefabs.jjcLoseDialog ) as UIJJCLose;
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;

			dialog.SetRankLabel ( rank );
			dialog.SetJJCPointLabel ( pvpToken );
			dialog.SetOKCallBack ( okCallback );
		}

		public void OpenWinDialog ( System.Action okCallback, System.Action fightAgain, List<Item> items, int money, int exp, int startNum )
		{
			UIBattleWin dialog = GameObject.Instantiate ( prefabs.winDialog ) as UIBattleWin;
			dialog.SetStarNum ( startNum );
			dialog.SetMoneyLabel ( money );
			dialog.SetExpLabel ( exp );
			dialog.ShowRewards ( items );
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;
			dialog.SetOKCallBack ( okCallback );
		}

		public void OpenReviveDialog ( System.Action couponRevive, System.Action rmbRevive, System.Action giveUP )
		{
			System.Action coupon = null;
			System.Action rmb = null;

			// Coupon revive is offered only while coupons held exceed coupon revives recorded in
			// battleData: 3 coupons with 2 used offers it, but 3 with 3 used does not.
			if ( ItemHelper.getRevivalCoupon ( LocalCache.Gamer ) != null && ItemHelper.getRevivalCoupon ( LocalCache.Gamer ).Number > LocalCache.battleData.couponReviveTimes )
				coupon = couponRevive;
			// The paid revive limit comes from the VIP level and is compared with daily plus rmb
			// revives: a limit of 5 against 2 + 2 offers it, but against 3 + 2 does not.
			if ( Calculation.Instance ().GetBattleReviveTimes ( LocalCache.Gamer.VIPLevel ) > LocalCache.battleData.DailyReviveTimes + LocalCache.battleData.rmbReviveTimes )
				rmb = rmbRevive;
			// Give-up action for the lose dialog. It passes on the unfiltered couponRevive and
			// rmbRevive, so cancelling the confirmation re-runs these checks through
			// OpenReviveDialog.
			System.Action confirmDialog = () => {
				// Non-empty loot means something would be lost, so the player confirms first; with
				// no loot the final dialog opens directly.
				if ( global::model.GameManager.getInstance ().battleManager.currentLoots.Count > 0 )
					OpenLoseConfirmDialog ( couponRevive, rmbRevive, giveUP, global::model.GameManager.getInstance ().battleManager.currentLoots );
				else
					this.OpenFinalLoseDialog ( giveUP );
			};
			// With neither revive allowed, the revive dialog is skipped entirely.
			if ( coupon != null || rmb != null ) {
				UIBattleLoseDialog dialog = GameObject.Instantiate ( prefabs.loseDialog ) as UIBattleLoseDialog;
				dialog.transform.parent = center.transform;
				dialog.transform.localPosition = Vector3.zero;
				dialog.transform.localScale = Vector3.one;

				UIBattleLoseDialog loseDialog = dialog.GetComponent<UIBattleLoseDialog> ();
				loseDialog.SetCallbacks ( coupon, rmb, confirmDialog );
			} else
				OpenFinalLoseDialog ( giveUP );
		}

		public void OpenLoseConfirmDialog ( System.Action couponRevive, System.Action revive, System.Action giveUP, System.Collections.Generic.List<CYMEZO.Game.Item> items,
			string dialogContent = null,
			LoseDialogType type = LoseDialogType.CONFIRM_CANCEL )
		{
			UIBattleLoseConfirmDialog dialog = GameObject.Instantiate ( prefabs.loseConfirmDialog ) as UIBattleLoseConfirmDialog;
			dialog.ShowRewards ( items );
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;
			// A null dialogContent keeps the prefab's own tips text.
			if ( dialogContent != null )
				dialog.SetTips ( dialogContent );

			UIBattleLoseConfirmDialog loseConfirmDialog = dialog.GetComponent<UIBattleLoseConfirmDialog> ();
			loseConfirmDialog.SetOKCallBack ( () => {
				GameObject.Destroy ( dialog.gameObject );
				OpenFinalLoseDialog ( giveUP );
			} );
			// Cancelling goes back to the revive choice instead of ending the battle.
			loseConfirmDialog.SetCancelCallBack ( () => {
				GameObject.Destroy ( dialog.gameObject );
				OpenReviveDialog ( couponRevive, revive, giveUP );
			} );
		}

		public void OpenFinalLoseDialog ( System.Action giveUP )
		{
			UIBattleFinalLose dialog = GameObject.Instantiate ( prefabs.finalLoseDialog ) as UIBattleFinalLose;
			dialog.transform.parent = center.transform;
			dialog.transform.localPosition = Vector3.zero;
			dialog.transform.localScale = Vector3.one;
			// giveUP runs only after the final dialog has been destroyed.
			dialog.SetOKCallBack ( () => {
				GameObject.Destroy ( dialog.gameObject );
				giveUP ();
			} );
		}
	}
}
