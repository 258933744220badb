/*
 * Holds one line of raw bytes in a 1024-byte buffer and decodes it, as ASCII by default, either
 * whole or split at byte index Pos1 into a name and a value. Pos1 and Size start at -1 until they
 * are set.
 */
#region

using System.Text;

#endregion

namespace DrasaNia.Framework
{
    /// <summary>
    /// 表示一行Bytes
    /// </summary>
    public class BytesLine
    {
        private readonly Encoding _encoding = Encoding.ASCII;
        public byte[] Bytes = new byte[1024];
        public int Pos1 = -1;
        public int Size = -1;

        public BytesLine()
        {
        }

        public BytesLine(Encoding encoding)
        {
            _encoding = encoding;
        }

        public string ParamName
        {
            get
            {
                if (Pos1 == -1)
                {
                    return null;
                }
                return _encoding.GetString(Bytes, 0, Pos1);
            }
        }

        public string ParamValue
        {
            get
            {
                if (Pos1 == -1)
                {
                    return null;
                }
                // The byte at Pos1 and the final two bytes are skipped, so with Size 6 and Pos1 1
                // the value is the 2 bytes at offsets 2 and 3.
                return _encoding.GetString(Bytes, Pos1 + 1, Size - Pos1 - 1 - 2);
            }
        }

        public string FullString
        {
            get
            {
                if (Size < 1)
                {
                    return null;
                }
                return _encoding.GetString(Bytes, 0, Size - 2);
            }
        }
    }
}
