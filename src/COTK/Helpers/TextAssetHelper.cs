/*
 * Returns a new array holding a TextAsset's bytes, read through a BinaryReader over a
 * MemoryStream; if the asset or its bytes are null, it returns null.
 */
using System.IO;
using UnityEngine;

namespace COTK.Helpers
{
  public static class TextAssetHelper
  {
    public static byte[] Object2ByteArray(this TextAsset text)
    {
      if (null == text || null == text.bytes)
        return null;
      MemoryStream stream = new MemoryStream(text.bytes);
      using (BinaryReader br = new BinaryReader(stream))
      {

        return br.ReadBytes(System.Convert.ToInt32(stream.Length));
      }
    }
  }

}
