/*
 * Fills one item slot from an Item. setEquipItem shows the name, count, icon and a rarity frame,
 * while setIconOnly shows only the icon and frame and hides the name and quantity objects. Both
 * first restack the widget depths from the depth argument, then pick a frame by item type and
 * rarity, then clear the greying and the selected marker, and finally store the item. onClick,
 * onPress and onRelease pass that stored item to the listeners registered through the
 * set...Listener methods, which also turn the collider on. The label setters and setGrey change
 * the same widgets afterwards.
 */
using System;
using UnityEngine;
using CYMEZO.Game;
public class EquipItemComponent : UIComponent
{
    /// <summary>
    /// Holds the last non-null item given to setEquipItem or setIconOnly; it is null until then,
    /// and a null argument leaves it unchanged.
    /// </summary>
    private Item equipItem = null ;
    
    /// <summary>
    /// These are read through GetComponent: quantityInfo, nameInfo and equipDesc must carry a
    /// UILabel and the others a UISprite. Only equipChip and equipDesc are checked for null before
    /// use.
    /// </summary>
    public Transform quantityInfo = null ;
    public Transform nameInfo = null ;
    public Transform background = null ;
    public Transform equipIcon = null ;
    public Transform selectedIcon = null ;
    public Transform equipChip = null ;
    public Transform equipDesc = null ;
    
    /// <summary>
    /// A frame sprite name is a prefix plus BGName[Rarity - 1], so Rarity 1 gives "Generals-gray"
    /// or "eqpt-gray" and Rarity 3 gives "Generals-blue". BGName has six entries, so a Rarity above
    /// 6 indexes past its end and throws.
    /// </summary>
    private static readonly string ChipsPrefix = "eqpt-";
    private static readonly string BGPrefix = "Generals-";
    private static readonly string[] BGName = { "gray", "green", "blue", "purple", "orange", "gold" };
    
    /// <summary>
    /// Each event has one callback slot, and registering again replaces the previous callback.
    /// </summary>
    private OnEvent onItemClicked = null;
    private OnEvent onItemPressed = null;
    private OnEvent onItemReleased = null;
    
    private EquipItemList owner = null;
    
    private bool selected = false;
    
	
    private bool isInited;
    
    public void setEquipItemList(EquipItemList owner)
	{
		this.owner = owner;
	}
	
	
	/// <summary>
	/// This array is indexed by HeroUtils.getHeroPrefabIndex of the parsed icon number, so it needs
	/// an entry for every index that helper returns.
	/// </summary>
	public UIAtlas[] atlasPrefabs;

    /// <summary>
    /// Does nothing when equipItem is null, so the slot keeps showing its previous item. Depth
    /// example with depth 0 and getHeroPrefabIndex(ItemID) returning 2: the icon gets 8, the
    /// background and chip frames 9, the selected marker 10 and the labels 15, so the frames draw
    /// over the icon and the labels over everything.
    /// </summary>
    public void setEquipItem(Item equipItem,int depth = 0)
	{
		if (equipItem != null) 
        {
            nameInfo.GetComponent<UILabel>().depth = 15 + depth;
            quantityInfo.GetComponent<UILabel>().depth = 15 + depth;
            equipIcon.GetComponent<UISprite>().depth = depth + 6 + utils.HeroUtils.getHeroPrefabIndex(equipItem.ItemID);
            background.GetComponent<UISprite>().depth = equipIcon.GetComponent<UISprite>().depth + 1;
            selectedIcon.GetComponent<UISprite>().depth = background.GetComponent<UISprite>().depth + 1;
            
            if (equipChip != null)
                equipChip.GetComponent<UISprite>().depth = background.GetComponent<UISprite>().depth;
                
            if (equipDesc != null)
                equipDesc.GetComponent<UILabel>().depth = 15 + depth;
			
            //判断是否为碎片
            bool isFrag = false;
            // The fragment test runs first, so an item that is both a fragment and a Reagent or
            // Token counts only as a fragment. Both flags stay false when Data is null.
            bool isHero = false;
            if (equipItem.Data != null && ItemHelper.IsEquipFragment(equipItem.Data))
                isFrag = true;
            else if (equipItem.Data != null && (equipItem.Data.Type == ItemType.Reagent || equipItem.Data.Type == ItemType.Token))
                isHero = true;

            if (equipDesc != null)
                equipDesc.GetComponent<UILabel>().text = string.Empty;
            nameInfo.GetComponent<UILabel>().color = Color.white;

            // With no Data only the name is blanked, and the quantity, icon and frames keep what
            // an earlier call set. Otherwise the count shows only above 1: Number 5 gives "5", and
            // Number 1 gives an empty label.
            if (equipItem.Data == null)
            {
                nameInfo.GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                //武将和碎片显示名称，装备则不显示
                if (equipItem.Data.Type == ItemType.Reagent || equipItem.Data.Type == ItemType.Token || equipItem.Data.Type == ItemType.Reagent)
                {
                    nameInfo.GetComponent<UILabel>().text = equipItem.Data.Name;
                }
                else
                {
                    nameInfo.GetComponent<UILabel>().text = string.Empty;
                }

                //数量，只显示大于1的
                if (equipItem.Number <= 1)
                    quantityInfo.GetComponent<UILabel>().text = string.Empty;
                else
                    quantityInfo.GetComponent<UILabel>().text = equipItem.Number + string.Empty;
                
                if (!string.IsNullOrEmpty(equipItem.Data.Icon)) 
                {
                    // Icon must be integer text. For example, "0042" parses to 42, which becomes
                    // the sprite name "42" and also selects the atlas; non-numeric text throws
                    // from int.Parse. An empty Icon keeps the previous atlas and sprite.
                    int i = int.Parse(equipItem.Data.Icon);
                    equipIcon.GetComponent<UISprite>().atlas = atlasPrefabs[utils.HeroUtils.getHeroPrefabIndex(i)];
                    equipIcon.GetComponent<UISprite>().spriteName = i + string.Empty;
                }
                
                // Reagent and Token items show no frame. A fragment takes the chip frame only when
                // equipChip is assigned; otherwise it falls through to the normal frame.
                if (isHero)
                {
                    background.gameObject.SetActive(false);
                    if (equipChip != null)
                        equipChip.gameObject.SetActive(false);
                }
                else if (isFrag && equipChip != null) //是装备碎片
                {   //只在为装备碎片时用碎片背景
                    background.gameObject.SetActive(false);
                    equipChip.gameObject.SetActive(true);
                    // Rarity 0 shows the frame but keeps the previous item's sprite name.
                    if ((int)equipItem.Data.Rarity > 0) 
                    {
                        equipChip.GetComponent<UISprite>().spriteName = ChipsPrefix + BGName[(int)equipItem.Data.Rarity - 1];
                    }
                }
                else {
                    if (equipChip != null)
                        equipChip.gameObject.SetActive(false);

                    background.gameObject.SetActive(true);
                    if ((int)equipItem.Data.Rarity > 0) {
                        background.GetComponent<UISprite>().spriteName = BGPrefix + BGName[(int)equipItem.Data.Rarity - 1];
                    }
                }
            }

            //item状态设为不置灰
            setGrey(false);
            //显示数量，字体设为正常
            quantityInfo.localScale = Vector3.one;
            //隐藏被选中的图标
            utils.NGUItools.ShowGameObject(selectedIcon.gameObject, false,0);
            
		    // The item is stored last, so an exception above (bad Icon text, or a Rarity past
		    // BGName) leaves the previous item as the one the listeners receive.
		    this.equipItem = equipItem;
		}
    } 
    
    //只显示图标
    public void setIconOnly(Item equipItem,int depth = 0)
    {
        // Uses the same depth stack as setEquipItem but accepts null Data, which gives the normal
        // frame with its old sprite and an unchanged icon. Reagent and Token items get the normal
        // frame here instead of none. setEquipItem never reactivates the name and quantity objects
        // this method hides, so a reused slot stays icon-only.
        if (equipItem != null)
        {
            nameInfo.GetComponent<UILabel>().depth = 15 + depth;
            quantityInfo.GetComponent<UILabel>().depth = 15 + depth;
            equipIcon.GetComponent<UISprite>().depth = depth + 6 + utils.HeroUtils.getHeroPrefabIndex(equipItem.ItemID);
            background.GetComponent<UISprite>().depth = equipIcon.GetComponent<UISprite>().depth + 1;
            selectedIcon.GetComponent<UISprite>().depth = background.GetComponent<UISprite>().depth + 1;
            
            if (equipChip != null)
                equipChip.GetComponent<UISprite>().depth = background.GetComponent<UISprite>().depth;
                
            if (equipDesc != null) {
                equipDesc.GetComponent<UILabel>().depth = 15 + depth;
            }
            isInited = true;
            bool isFrag = false;

            if (equipDesc != null) equipDesc.GetComponent<UILabel>().text = string.Empty;
            if (equipItem.Data != null && ItemHelper.IsEquipFragment(equipItem.Data))
                isFrag = true;

            //背景
            if (isFrag && equipChip != null) //是装备碎片
            {   //只在为装备碎片时用碎片背景
                background.gameObject.SetActive(false);
                equipChip.gameObject.SetActive(true);
                if ((int)equipItem.Data.Rarity > 0)
                {
                    equipChip.GetComponent<UISprite>().spriteName = ChipsPrefix + BGName[(int)equipItem.Data.Rarity - 1];
                }
            }
            else 
            {
                if (equipChip != null)
                    equipChip.gameObject.SetActive(false);

                background.gameObject.SetActive(true);
                if (equipItem.Data != null && (int)equipItem.Data.Rarity > 0) 
                {
                    background.GetComponent<UISprite>().spriteName = BGPrefix + BGName[(int)equipItem.Data.Rarity - 1];
                }
            }

            nameInfo.GetComponent<UILabel>().color = Color.white; 
            quantityInfo.gameObject.SetActive(false);
            nameInfo.gameObject.SetActive(false);
            
            // A null or empty Icon is skipped here; other non-integer text reaches int.Parse and throws.
            if (equipItem.Data != null && !string.IsNullOrEmpty(equipItem.Data.Icon))
            {
                int i = int.Parse(equipItem.Data.Icon);
                equipIcon.GetComponent<UISprite>().atlas = atlasPrefabs[utils.HeroUtils.getHeroPrefabIndex(i)];
                equipIcon.GetComponent<UISprite>().spriteName = i + string.Empty;
            }


            // Runs after the fragment branch and switches the normal frame on again unless a
            // fragment frame is showing.
            if (!isFrag || equipChip == null)
            {
                background.gameObject.SetActive(true);
                if (equipItem.Data != null && (int)equipItem.Data.Rarity > 0)
                {
                    background.GetComponent<UISprite>().spriteName = BGPrefix + BGName[(int)equipItem.Data.Rarity - 1];
                }
            }

            utils.NGUItools.ShowGameObject(selectedIcon.gameObject, false, 0);

            quantityInfo.localScale = Vector3.one;
            //item状态设为不置灰
            setGrey(false);
            this.equipItem = equipItem;
        }

    }
    
	
    public Item getEquipItem() 
    {
        return equipItem;
    }
    
    
	/// <summary>
	/// Checks the legacy GameObject.active property before calling SetActive, so a marker already
	/// in the requested state is left alone.
	/// </summary>
	private void setSelected(bool selected)
    {
        if (selected)
        {
            //显示被选中的图标
			if (!selectedIcon.gameObject.active)
            {
					selectedIcon.gameObject.SetActive(true);
			}
        }
        else
        {
            //隐藏被选中的图标
			if (selectedIcon.gameObject.active)
            {
					selectedIcon.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Each of the three setters turns the collider on, and nothing in this class turns it off.
    /// Registering any listener, even a null one, therefore makes the slot receive input.
    /// </summary>
    public void setClickListener(OnEvent onClick)
    {
		gameObject.collider.enabled = true;
        this.onItemClicked = onClick;
    }
    public void setPressListener(OnEvent onPress) 
    {
		gameObject.collider.enabled = true;
        this.onItemPressed = onPress;
    }
    public void setReleaseListener(OnEvent onRelease) 
    {
		gameObject.collider.enabled = true;
        this.onItemReleased = onRelease;
    }
    
	/// <summary>
	/// Writes into the quantity label, replacing the count. Appending string.Empty turns a null
	/// status into an empty label. The next setEquipItem with Data rewrites this text but not its
	/// colour.
	/// </summary>
	public void setLabel(string status, Color color) 
    {
        quantityInfo.GetComponent<UILabel>().text = status + string.Empty;
        quantityInfo.GetComponent<UILabel>().color = color;
    }

	public void setNameLabel(string name, Color color)
	{
        nameInfo.GetComponent<UILabel>().text = name + string.Empty;
        nameInfo.GetComponent<UILabel>().color = color;
	}

    public void setDescLabel(string desc, Color color)
    {
        if (equipDesc != null)
        {
            equipDesc.GetComponent<UILabel>().text = desc + string.Empty;
            equipDesc.GetComponent<UILabel>().color = color;
        }
    }
    
    
	/// <summary>
	/// Passes the whole GameObject to the NGUItools helpers. The name label's colour follows: gray
	/// when greyed and white otherwise, replacing any colour set by setNameLabel.
	/// </summary>
	public void setGrey(bool grey) 
    {
		if (grey) 
        {
            
            utils.NGUItools.SpriteChangeToGrey(this.gameObject, true);
            nameInfo.GetComponent<UILabel>().color = Color.gray;
        }
        else 
        {
            utils.NGUItools.SpriteChangeToColor(this.gameObject, Color.white, true);
            nameInfo.GetComponent<UILabel>().color = Color.white;
        }
    }

    
    /// <summary>
    /// Passes the stored item, not this component, to the listener. With no item yet, only a log
    /// line is written. onRelease and onPress below follow the same pattern.
    /// </summary>
    public void onClick() 
    {
        if (equipItem != null)
        {
            Debug.Log("equipItem idx: " + equipItem.ItemID);
            if (onItemClicked != null)
				onItemClicked(equipItem);
        }
        else
        {
            Debug.Log("null equipItem");
        }
    }
    
     public void onRelease() 
    {
         if (equipItem != null)
         {
             Debug.Log("equipItem idx: " + equipItem.ItemID);
             if (onItemReleased != null)
                 onItemReleased(equipItem);
         }
         else
         {
             Debug.Log("null equipItem onRelease");
         }
    }
     
     public void onPress()
     {
         if (equipItem != null)
         {
             Debug.Log("equipItem idx: " + equipItem.ItemID);
             if (onItemPressed != null)
                 onItemPressed(equipItem);
         }
         else
         {
             Debug.Log("null equipItem onPress");
         }
     }
    
}
