/*
 * Progress screen: Start fills the tip label once, and callers push the current and total counts
 * and the slider fraction.
 */
using System;
using UnityEngine;
using ui;
using model;

/// <summary>
/// 进入游戏的界面
/// </summary>
public class UIUpdating : UIComponent
{
	public UILabel labelCurrent;

	public UILabel labelTotal;

	public UISlider slider;
	
	public UILabel tip;

	void Start()
	{
		try
		{
			// Any exception from the tip lookup is swallowed, leaving the label's existing text.
			tip.text = TipManager.getInstance().GetTip();
		}
		catch (Exception)
		{
		}
	}

	public void setCurrentValue(int currentValue)
	{
		this.labelCurrent.text = string.Empty + currentValue;
	}

	public void setTotalValue(int totalValue)
	{
		this.labelTotal.text = string.Empty + totalValue;
	}

	public void updateProgress(float percent)
	{
		// percent is written to the slider unchanged; NGUI sliders use a 0–1 fraction, so half
		// done is 0.5.
		this.slider.value = percent;
	}
}
