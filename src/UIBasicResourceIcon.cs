/*
 * Shows a resource icon for a GameValue, either with its amount or with the amount label hidden.
 */
using UnityEngine;


public class UIBasicResourceIcon : UIComponent
{
	public UISprite icon;
	public UILabel num;

	// Use this for initialization
	void Start()
	{
	}


	/// <summary>
	/// The sprite name comes from MenuData.ResName indexed by the resource type's numeric value, so
	/// the table must cover every type passed in.
	/// </summary>
	public void SetIconWithNum( CYMEZO.Game.GameValue value )
	{
        this.icon.spriteName = MenuData.ResName[(int)value.Type];
		this.num.text = value.Value.ToString();
	}

	public void SetIconOnly( CYMEZO.Game.GameValue value )
	{
        this.icon.spriteName = MenuData.ResName[(int)value.Type];
		this.num.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
