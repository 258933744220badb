/*
 * Displays a shop sale icon. setShopIcon names the sprite "s" plus the sale's Index and stores the
 * sale; only the first accepted call adds depth to the sprite. setGrey switches between grey and
 * white tint.
 */
using UnityEngine;
using model;
using CYMEZO.Game;

#pragma warning disable 0618
public class ShopIconComponent : UIComponent {

    private ShopSale shopIcon;

    public Transform icon  ;
    
    private bool isInited = false;    

    public UIAtlas[] atlasPrefabs;

    public void setShopIcon(ShopSale shopIcon, int depth = 0)
    {
        // A null sale is ignored, so the previous sprite and stored sale stay as they were.
        if (shopIcon != null)
        {
            if (!isInited)
            {
                this.icon.GetComponent<UISprite>().depth += depth;

                isInited = true;
            }

            // Example: a sale whose Index is 4 shows sprite "s4".
            this.icon.GetComponent<UISprite>().spriteName = "s" + shopIcon.Index;
            this.shopIcon = shopIcon;
        }
    }

    public ShopSale getShopIcon() { return this.shopIcon; }

    public void setGrey(bool grey)
    {
        if (grey)
        {
            utils.NGUItools.SpriteChangeToGrey(icon.gameObject, true);
        }
        else
        {
            utils.NGUItools.SpriteChangeToColor(icon.gameObject, Color.white, true);
        }
    }
}
