/*
 * Shows a charge icon chosen by a one-based index. setIcon takes the atlas from atlasPrefabs at
 * index minus one and names the sprite "h" plus the index; only the first accepted call adds depth
 * to the sprite. setGrey switches the icon between grey and white tint.
 */
using UnityEngine;
using model;


public class ChargeIconComponent : UIComponent {

    private int chargeIconIndex = 0;

    public Transform icon;
    
    private bool isInited = false;
    //动态读取Icon图片
    public UIAtlas[] atlasPrefabs;

    public void setIcon(int chargeIconIndex, int depth = 0)
    {
        // An index of zero or below is ignored, so the previous icon and stored index stay as they
        // were.
        if (chargeIconIndex > 0)
        {
            if (!isInited)
            {
                this.icon.GetComponent<UISprite>().depth += depth;

                isInited = true;
            }

            // Example: index 3 uses atlasPrefabs[2] and sprite "h3".
            this.icon.GetComponent<UISprite>().atlas = atlasPrefabs[chargeIconIndex - 1];
            this.icon.GetComponent<UISprite>().spriteName = "h" + chargeIconIndex;
            this.chargeIconIndex = chargeIconIndex;
        }
    }

    public int getChargeIconIndex() { return this.chargeIconIndex; }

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
