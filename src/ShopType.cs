/// <summary>
/// Shop IDs: 1 is the normal shop, 2 the elite (master) shop, 3 the black market.
/// </summary>
public enum ShopType
{
    Elite = 2
}
