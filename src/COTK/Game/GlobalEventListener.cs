/*
 * Lazily created single instance that reacts to shop-update notifications; when the event's first
 * argument is 2, it tells the UI data manager that a free shop is coming.
 */
using model;
using CYMEZO.UIData;

namespace COTK.Game
{
  public class GlobalEventListener
  {

    private static GlobalEventListener INSTANCE;

    private GlobalEventListener()
    {

    }

    public static GlobalEventListener GetInstance()
    {
      if (INSTANCE == null)
      {
        INSTANCE = new GlobalEventListener();
      }
      return INSTANCE;
    }

    [Observer(NotifyType.ShopUpdate)]
    public void OnShopUpdate(GameEvent evt)
    {
      // The cast unboxes, so the first argument must be a boxed int or it throws
      // InvalidCastException.
      var type = (int)evt.getArgs()[0];
      if (type == 2)
      {
        UIDataManager.getInstance().setFreeShopComing(true);
      }
    }
  }
}
