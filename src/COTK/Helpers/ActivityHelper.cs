/*
 * Reports a campaign as closed whenever it is marked time-limited, and as open otherwise.
 */
using CYMEZO.Game;

namespace COTK.Helpers
{
  public class ActivityHelper
  {
    public ActivityHelper()
    {
    }

    public static bool IsAccessible(CampaignSource source)
    {
      if (source.IsTimeLimit)
      {
        var now = LocalCache.Server.ServerTime;
        return false;
      }
      return true;
    }
  }
}
