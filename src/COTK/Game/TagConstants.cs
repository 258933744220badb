/*
 * Shared tag string used to find the UI camera object.
 */
namespace COTK.Game
{
  public class TagConstants
  {
    public TagConstants()
    {
    }

    public static readonly string UICAM_TAG = "UICAM";
  }
}
