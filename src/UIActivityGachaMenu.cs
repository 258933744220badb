/*
 * Presents an activity gacha screen with a reward-progress label and slider, an activity-time
 * label, and five buttons. Each button handler forwards null to a callback stored by the matching
 * regist method.
 */
using UnityEngine;
using model;
using ui;
public class UIActivityGachaMenu : UIComponent 
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonGachaGem;
    protected OnEvent buttonGachaGemTen;
    protected OnEvent buttonGachaBox;
    protected OnEvent buttonRankClick;

    public UILabel labelGemOnceTip;
    public UILabel labelGemOnce;
    public UILabel labelGemTen;
    public Transform leftRoot;
    public Transform rightRoot;
    public Transform rootLeft;
    public Transform rootMiddle;
    public Transform rootRight;
    public GameObject gemOnceIcon;
    public GameObject couponOnceIcon;
    public GameObject gemTenIcon;
    public GameObject couponTenIcon;
    public Transform[] roots;
    public GameObject BtnGachaBox;
    public UILabel labelRewardHint;
    public UIRewardsList rewardList;
    public UISlider rewardSlider;
    public UILabel LabelActiveTime;

    public GameObject rootGacha;
    public GameObject rootHint;

    void Start ()
    {
 	}

    void OnEnable()
    {
        
    }

    public void setActiveTime(string time)
    {
        LabelActiveTime.text = time;
    }

    /// <summary>
    /// A maxValue of 0 or less shows "-/-" with an empty slider and avoids a division by zero.
    /// Otherwise value 3 with maxValue 10 shows "3/10" and sets the slider to 0.3.
    /// </summary>
    public void setRewardHint(int value, int maxValue)
    {
        if(maxValue<=0)
        {
            labelRewardHint.text = "-/-";
            rewardSlider.value = 0f;
        }
        else
        {
            labelRewardHint.text = value+ "/"+maxValue;
            rewardSlider.value = (float)value/(float)maxValue;
        }
    }

    /// <summary>
    /// Each regist method replaces the stored callback; with a null callback the button only calls
    /// UIButtonTools and logs.
    /// </summary>
    public void registRankClick(OnEvent buttonRankClick)
    {
        this.buttonRankClick = buttonRankClick;
    }

    public void registGachaBoxClick(OnEvent buttonGachaBox)
    {
        this.buttonGachaBox = buttonGachaBox;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registGachaGemClick(OnEvent buttonGachaGem)
    {
        this.buttonGachaGem = buttonGachaGem;
    }

    public void registGachaGemTenClick(OnEvent buttonGachaGemTen)
    {
        this.buttonGachaGemTen = buttonGachaGemTen;
    }

    /// <summary>
    /// These handlers have no open-state check and always pass null. Rank, box and close use
    /// UIButtonTools.onButtonCancel, while the two gem draws use onButtonClick.
    /// </summary>
    void onQueryRankClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonRankClick != null)
        {
            buttonRankClick(null);
        }
        Debug.Log("onQueryRankClick");
    }

    void onGachaBoxClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonGachaBox != null)
        {
            buttonGachaBox(null);
        }
        Debug.Log("onGachaBoxClick");
    }

    void onCloseClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    void onGachaGem()
    {
        UIButtonTools.onButtonClick();
        if (buttonGachaGem != null)
        {
            buttonGachaGem(null);
        }
        Debug.Log("onGachaGem");
    }

    void onGachaGemTen()
    {
        UIButtonTools.onButtonClick();
        if (buttonGachaGemTen != null)
        {
            buttonGachaGemTen(null);
        }
        Debug.Log("onGachaGemTen");
    }
}
