/*
 * Revive-or-give-up dialog shown after a defeat. SetCallbacks decides which revive buttons appear
 * and fills in how many uses remain. Each button handler restores the battle music, runs its
 * callback and destroys the dialog. Start plays the lose music once.
 */
using UnityEngine;
using System;
using CYMEZO.Game;
using utils;


public class UIBattleLoseDialog : MonoBehaviour
{
    public UILabel money;
    public UILabel revivalCouponNum;
    public UILabel revivalRmbNum;

    public Transform couponButton;
    public Transform rmbButton;
    public Transform cancelButton;

    public Transform leftRoot;
    public Transform rightRoot;
    public Transform couponIconRoot;

    private Action rmbOkCallBack;
    private Action couponOkCallBack;

    private Action cancelCallBack;

    // Use this for initialization
    void Start()
    {
        // The returned item is discarded; only the call itself matters here.
        ItemHelper.getRevivalCoupon(LocalCache.Gamer);    // 初始化token物品
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLELOSE, false);
    }

    public void SetRevivMoney(int money)
    {
        this.money.text = money.ToString();
    }

    // 参数为null则不显示该按钮
    public void SetCallbacks(System.Action couponRevive, System.Action rmbRevive, System.Action giveUP)
    {

        // The coupon count shown is coupons owned minus coupons already used this battle. Without
        // a coupon option its button is hidden, and the paid-revive and give-up buttons move into
        // the left and right slots.
        if (couponRevive != null)
        {
            this.revivalCouponNum.text = (ItemHelper.getRevivalCoupon(LocalCache.Gamer).Number - LocalCache.battleData.couponReviveTimes).ToString();
        }
        else//不显示token复活
        {
            this.couponButton.gameObject.SetActive(false);
            this.rmbButton.parent = this.leftRoot;
            this.rmbButton.localPosition = Vector3.zero;
            this.cancelButton.parent = this.rightRoot;
            this.cancelButton.localPosition = Vector3.zero;
        }

        // Shows remaining paid revives as "left/limit", where the VIP limit is reduced by today's
        // and this battle's revives; a limit of 5 with 1 daily and 1 in battle gives "3/5".
        // Without this option, the coupon and give-up buttons take the two slots instead.
        if ( rmbRevive != null )
        {
            this.revivalRmbNum.text = (Calculation.Instance().GetBattleReviveTimes(LocalCache.Gamer.VIPLevel)
                - LocalCache.battleData.DailyReviveTimes - LocalCache.battleData.rmbReviveTimes).ToString() + "/"
                + Calculation.Instance().GetBattleReviveTimes(LocalCache.Gamer.VIPLevel).ToString();
        }
        else//不显示钻石复活
        {
            this.rmbButton.gameObject.SetActive(false);
            this.couponButton.parent = this.leftRoot;
            this.couponButton.localPosition = Vector3.zero;
            this.cancelButton.parent = this.rightRoot;
            this.cancelButton.localPosition = Vector3.zero;
        }

        this.couponOkCallBack = couponRevive;
        this.rmbOkCallBack = rmbRevive;
        this.cancelCallBack = giveUP;
    }

    /// <summary>
    /// Music switches back on every press, but the dialog is destroyed only when a callback was
    /// registered for this button.
    /// </summary>
    public void CouponMakeSure()
    {
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLE, true);
        UIButtonTools.onButtonClick();
        if (this.couponOkCallBack != null)
        {
            this.couponOkCallBack();
            Destroy(this.gameObject);
        }
    }

    public void RMBMakeSure()
    {
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLE, true);
        UIButtonTools.onButtonClick();
        if (this.rmbOkCallBack != null)
        {
            this.rmbOkCallBack();
            Destroy(this.gameObject);
        }
    }

    public void Cancel()
    {
        AudioManager.getInstance().Play(model.AudioConstants.MUSIC_BATTLE, true);
        UIButtonTools.onButtonCancel();
        if (this.cancelCallBack != null)
        {
            this.cancelCallBack();
            Destroy(this.gameObject);
        }
    }

    private void OnDestroy()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
