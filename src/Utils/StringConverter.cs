/*
 * Converts between comma-separated integer text and int arrays, so the array 1, 2, 3 becomes
 * "1,2,3" and parses back to the same array.
 */
using UnityEngine;
using System;


namespace utils
{
    public class StringConverter
    {
        public StringConverter()
        {
        }

        public static int[] getIntArrayByString(string data)
        {
            // An empty piece, as in "1,,2" or after a trailing comma, makes int.Parse throw, and
            // an empty string yields one empty piece and throws too.
            string[] strs = data.Split(char.Parse(","));
            int[] res = new int[strs.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = int.Parse(strs[i]);
            }
            return res;
        }

        public static string getStringByIntArray(int[] data)
        {
            string res = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                if (i == data.Length - 1)
                {
                    res += data[i] + string.Empty;
                }
                else
                {
                    res += data[i] + ",";
                }
            }
            return res;
        }
    }
}
