/*
 * Holds refresh type names as static strings; its one entry is SHOP.
 */
using CYMEZO.UIData;
using CYMEZO.Game;

namespace CYMEZO.Models
{
    public class RefreshType
    {
        public static readonly string SHOP = "shop";
    }
}
