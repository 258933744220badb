/*
 * Gives each new instance the next number from a shared static counter, starting at 0.
 */
using UnityEngine;

namespace OBRONEX.BundleManager
{
  public class AssetbundleHandler
  {
    private static
      int commonIndex = 0;
    private int assetbundleIndex;

    public AssetbundleHandler()
    {
      assetbundleIndex = commonIndex;
      commonIndex++;
    }

    public int GetBundleIndex()
    {
      return assetbundleIndex;
    }
  }
}
