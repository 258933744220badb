/*
 * Shared names for the UI layer and the guide layer.
 */
namespace COTK.Game
{
  public class LayerConstants
  {
    public LayerConstants()
    {
    }
    public static readonly string UILAYER = "UI";
    public static readonly string GUIDE_LAYER = "GuideLayer";
  }
}
