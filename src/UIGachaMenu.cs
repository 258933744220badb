using System;
using System.Collections.Generic;
using UnityEngine;
using ui;

public class UIGachaMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonGachaWineTen;
    protected OnEvent buttonGachaGem;
    protected OnEvent buttonGachaGemTen;
    protected OnEvent buttonGachaWine;
    protected OnEvent buttonGachaSpecial;
    protected OnEvent buttonGachaBox;

    public UILabel labelGemGacha;
    public UILabel labelSpecialGacha;
    public UILabel labelWineGacha;
    public UILabel labelTimeFree;
    public UILabel labelTotalWine;
    public UILabel labelWineChain;

    public UILabel labelTotalCoupon;

    public UILabel labelGemOnceTip;

    public UILabel labelWineOnce;
    public UILabel labelWineTen;
    public UILabel labelGemOnce;
    public UILabel labelGemTen;
    public UILabel labelSpecialOnce;

    public Transform leftRoot;
    public Transform rightRoot;

    public Transform rootLeft;
    public Transform rootMiddle;
    public Transform rootRight;

    public GameObject freeShine;
    public GameObject gemFrontIcon;
    public GameObject couponFrontIcon;

    public GameObject gemOnceIcon;
    public GameObject couponOnceIcon;

    public GameObject gemTenIcon;
    public GameObject couponTenIcon;

    public Transform[] roots;


    public TweenRotation[] cardRoots;
    public Transform[] cardFronts;
    public Transform[] cardBacks;

    private TweenRotation cardRoot;
    private Transform cardFront;
    private Transform cardBack;

    public Transform couponRoot;
    public UILabel labelRewardTitle;
    public UISlider sliderGachaExp;

    public GameObject BtnGachaBox;
    /// <summary>
    /// Set when a flip starts and cleared by the first finish handler, so the snap in ResetRotation
    /// or ResetBackRotation runs once per flip.
    /// </summary>
    private bool rotating;

    /// <summary>
    /// Length in seconds of one flip; half of it is when the visible face is swapped.
    /// </summary>
    readonly float Rotate_Duration = 0.4f;
    readonly float Filp_Duration = 0.1f;
    readonly float Filp_Range = 40f;

    void Start()
    {
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Shows num as a fraction of total, for example 3 of 10 gives 0.3. A total of zero or less
    /// shows 0 instead of dividing.
    /// </summary>
    public void setGachaSlider(int num , int total){
		if (total > 0) {
						sliderGachaExp.value = (float)num / total;
		} else {
			sliderGachaExp.value=0;	
		}
    }

    public void setTotalWine(int num)
    {
        labelTotalWine.text = num + "";
    }
	
    public void setWineGacha(string cost)
    {
        labelWineGacha.text = cost;
    }

    public void setWineGachaChain(string times)
    {
        labelWineChain.text = times;
    }
  
    public void setGemGacha(string cost)
    {
        labelGemGacha.text = cost;
    }
    public void setFreeGachaTime(string timeStr)
    {
        // Appending string.Empty turns a null argument into "" rather than null.
        labelTimeFree.text = timeStr + string.Empty;
    }

    public void setTotalCoupon(string num)
    {
        labelTotalCoupon.text = num + string.Empty;
    }

    public void setRewardTitle(string title)
    {
        labelRewardTitle.text = title + string.Empty;
    }



    public void registGachaBoxClick(OnEvent buttonGachaBox)
    {
        this.buttonGachaBox = buttonGachaBox;
    }
    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registGachaWineClick(OnEvent buttonGachaWine)
    {
        this.buttonGachaWine = buttonGachaWine;
    }
    public void registGachaGemClick(OnEvent buttonGachaGem)
    {
        this.buttonGachaGem = buttonGachaGem;
    }
    public void registGachaGemTenClick(OnEvent buttonGachaGemTen)
    {
        this.buttonGachaGemTen = buttonGachaGemTen;
    }
    public void registGachaWineTenClick(OnEvent buttonGachaWineTen)
    {
        this.buttonGachaWineTen = buttonGachaWineTen;
    }

    public void registGachaSpecialClick(OnEvent buttonGachaSpecial)
    {
        this.buttonGachaSpecial = buttonGachaSpecial;
    }





    private void onGachaBoxClick()
    {
		// The box and close handlers call onButtonCancel, while the gacha draw handlers call
		// onButtonClick.
		UIButtonTools.onButtonCancel ();
        if (null != buttonGachaBox)
        {
            buttonGachaBox(null);
        }
        Debug.Log("onGachaBoxClick");
    }


    private void onCloseClick()
    {
		UIButtonTools.onButtonCancel ();
        if (null != buttonCloseClick)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void Init(bool showVIPGahcha = true)
    {
        rotating = false;
        // Each card gets a zero-to-zero tween and its front face shown. The shared card fields are
        // left pointing at the last card, so cardFronts and cardBacks must be at least as long as
        // cardRoots.
        for (int i = 0; i < cardRoots.Length; i++)
        {
            cardRoot = cardRoots[i];
            cardFront = cardFronts[i];
            cardBack = cardBacks[i];
            cardRoot.from = new Vector3(0, 0, 0);
            cardRoot.to = new Vector3(0, 0, 0);
            cardRoot.Play();
            BackToFront();
        }

        // Without the special draw, roots[2] is hidden and the other two take the left and right
        // anchors. Otherwise all three sit under the left, middle and right anchors. Either way
        // roots needs at least three entries.
        if (!showVIPGahcha)
        {
            roots[2].gameObject.SetActive(false);
            roots[0].transform.parent = leftRoot;
            roots[0].transform.localPosition = Vector3.zero;
            roots[1].transform.parent = rightRoot;
            roots[1].transform.localPosition = Vector3.zero;
        }
        else
        {
            roots[2].gameObject.SetActive(true);
            roots[2].transform.parent = rootRight;
            roots[2].transform.localPosition = Vector3.zero;
            roots[0].transform.parent = rootLeft;
            roots[0].transform.localPosition = Vector3.zero;
            roots[1].transform.parent = rootMiddle;
            roots[1].transform.localPosition = Vector3.zero;
        }
    }

    void onFrontWineCard(System.Object arg)
    {
        cardRoot = cardRoots[0];
        cardFront = cardFronts[0];
        cardBack = cardBacks[0];

        onFrontCard();
    }

    void onBackWineCard(System.Object arg)
    {
        cardRoot = cardRoots[0];
        cardFront = cardFronts[0];
        cardBack = cardBacks[0];

        onBackCard();
    }

    void onFrontGemCard(System.Object arg)
    {
        cardRoot = cardRoots[1];
        cardFront = cardFronts[1];
        cardBack = cardBacks[1];

        onFrontCard();
    }
    void onBackGemCard(System.Object arg)
    {
        cardRoot = cardRoots[1];
        cardFront = cardFronts[1];
        cardBack = cardBacks[1];

        onBackCard();
    }
	
    void onFrontSpecialCard(System.Object arg)
    {
        cardRoot = cardRoots[2];
        cardFront = cardFronts[2];
        cardBack = cardBacks[2];

        onFrontCard();
    }
	
    void onBackSpecialCard(System.Object arg)
    {
        cardRoot = cardRoots[2];
        cardFront = cardFronts[2];
        cardBack = cardBacks[2];

        onBackCard();
    }
	
	
    void onFrontCard()
    {
        rotating = true;
		WaitingManager.getInstance().UIWaiting(false);
		UIButtonTools.onButtonClick();
        // Clearing onFinished before adding ResetRotation stops finish handlers from an earlier
        // flip running again. Both handlers are bound by method name, so renaming a method breaks
        // the callback without a compile error.
        cardRoot.enabled = true; // Only if it's disabled. No harm done by having this always true, but with them separate we need only perform this when is false, saving us some deferences
        cardRoot.from = new Vector3(0, 0, 0);
        cardRoot.to = new Vector3(0, 180, 0);
        cardRoot.enabled = true; // Only if it's disabled. No harm done by having this always true, but with them separate we need only perform this when is false, saving us some deferences
        cardRoot.duration = Rotate_Duration;
        cardRoot.method = UITweener.Method.EaseIn;
        cardRoot.onFinished= new List<EventDelegate>(); // Clear finished events, they usually don't change that much
        cardRoot.AddOnFinished(new EventDelegate(this, "ResetRotation"));
        
        // ResetToBeginning followed by PlayForward restarts the tween from 0° even if a flip was
        // already running.
        cardRoot.ResetToBeginning();
        cardRoot.PlayForward();
        // At half of 0.4 s the card is edge-on at 90°, so swapping faces there hides the change.
        // Invoke finds these methods by name.
        Invoke("FrontToBack", Rotate_Duration / 2);
        Invoke("RestoreFrontWaiting", Rotate_Duration);
    }

    void RestoreFrontWaiting()
    {
        Debug.Log("restore front waiting..");         
        // The quaternion (x 0, y 1, z 0, w 0) is a 180° turn about Y, which is the tween's end
        // pose.
        Quaternion quaternion = new Quaternion(0, 1, 0, 0);
        cardRoot.transform.localRotation = quaternion;
        WaitingManager.getInstance().StopUIWaiting();  
    }

    void ResetRotation()
    {
        if (rotating)
        {
            rotating = false;
            Quaternion quaternion = new Quaternion(0, 1, 0, 0);
            cardRoot.onFinished= new List<EventDelegate>();
            cardRoot.transform.localRotation = quaternion;
        }
    }
	
    void onBackCard()
    {
        // Mirror of onFrontCard: the tween runs from 180° back to 0°, the back is swapped for the
        // front halfway, and the rotation is snapped to identity at the end.
        rotating = true;
		WaitingManager.getInstance().UIWaiting(false);

		UIButtonTools.onButtonClick();
        cardRoot.enabled = true;

        cardRoot.from = new Vector3(0, 180, 0);
        cardRoot.to = new Vector3(0, 0, 0);
        cardRoot.duration = Rotate_Duration;
        
        cardRoot.method = UITweener.Method.EaseIn;
        cardRoot.onFinished= new List<EventDelegate>(); // Clear finished events, they usually don't change that much
        cardRoot.AddOnFinished(new EventDelegate(this, "ResetBackRotation"));
        cardRoot.ResetToBeginning();
        cardRoot.PlayForward();

        Invoke("BackToFront", Rotate_Duration / 2);
        Invoke("RestoreWaiting", Rotate_Duration);
    }

    void RestoreWaiting()
    {
        // The identity quaternion stands for the unrotated pose here.
        Quaternion quaternion = Quaternion.identity;
        cardRoot.transform.localRotation = quaternion;
        WaitingManager.getInstance().StopUIWaiting();
    }

    void ResetBackRotation()
    {
        if (rotating)
        {
            rotating = false;
			Quaternion quaternion = Quaternion.identity;
			cardRoot.gameObject.transform.localRotation  = quaternion;
			cardRoot.onFinished= new List<EventDelegate>(); // Clear finished events, they usually don't change that much
        }
    }

    void onGachaWineOnce(System.Object arg)
    {
		UIButtonTools.onButtonClick ();
        // The wine draw handlers forward the button argument; the gem and special draw handlers
        // pass null.
        if (null != buttonGachaWine)
        {
            buttonGachaWine(arg);
        }
        Debug.Log("onGachaWineOnce");
    }

    void onGachaWineTen(System.Object arg)
    {
		UIButtonTools.onButtonClick ();
        if (null != buttonGachaWineTen)
        {
            buttonGachaWineTen(arg);
        }
        Debug.Log("onGachaWineTen");
    }

    void FrontToBack()
    {
        cardFront.gameObject.SetActive(false);
        cardBack.gameObject.SetActive(true);
    }

    void BackToFront()
    {
        cardFront.gameObject.SetActive(true);
        cardBack.gameObject.SetActive(false);
    }

    void onGachaGem()
    {
		UIButtonTools.onButtonClick ();
        if (null != buttonGachaGem)
        {
            buttonGachaGem(null);
        }
        Debug.Log("onGachaGem");
    }
    void onGachaSpecial()
    {
		UIButtonTools.onButtonClick ();
        if (null != buttonGachaSpecial)
        {
            buttonGachaSpecial(null);
        }
        Debug.Log("onGachaGem");
    }

    

    void onGachaGemTen()
    {
		UIButtonTools.onButtonClick ();
        if (null != buttonGachaGemTen)
        {
            buttonGachaGemTen(null);
        }
        Debug.Log("onGachaGemTen");
    }
}
