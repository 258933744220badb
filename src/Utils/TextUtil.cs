/*
 * Validates account names, email addresses and passwords, and reads a text file into one string.
 * Name and password checks share one order: reject any non-word character, then line breaks, then
 * require a length range measured by getStringLength, where each non-ASCII character counts twice.
 * Each failure can show a warning through MessageBoxManager with the matching message before false
 * is returned; passing showWarning as false suppresses it.
 */
using model;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using UnityEngine;

namespace utils
{
    public static class TextUtil
    {
        //角色名称要求：可以包含中文、英文大小写、数字、下划线，长度3-8个中文（6-16个英文）
        /// <summary>
        /// 检验角色名称是否合法
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static bool checkUserNameValid(string username, bool showWarning = true)
        {
            // getStringLength runs before any other check, so a null name throws here.
            int length = getStringLength(username);
            // \W matches anything that is not a letter, digit or underscore; .NET treats Chinese
            // characters as letters, so they pass this test while spaces and punctuation fail it.
            Regex r = new Regex(@"\W");
            // An empty name skips the pattern and falls through to the length check, which fails
            // it with length 0.
            if (username != string.Empty && r.IsMatch(username))
            {
                if (showWarning)
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_INVALIDUSERNAME,
                                                           TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
                }
                return false;
            }
            if (username.Contains("\n") || username.Contains("\r"))
            {
                if (showWarning)
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_INVALIDUSERNAME,
                                                           TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
                }
                return false;
            }
            // Length is in getStringLength units: "abc" scores 3 and fails, three Chinese
            // characters score 6 and pass, and nine Chinese characters score 18 and fail.
            if (length >= 6 && length <=16)
            {
                return true;
            }
            if (showWarning)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_LENGTHUSERNAME,
                                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
            }
            return false;
        }

		/// <summary>
		/// 检验角色邮箱是否合法
		/// </summary>
		/// <returns><c>true</c>, if user email valid was checked, <c>false</c> otherwise.</returns>
		/// <param name="email">Email.</param>
		/// <param name="showWarning">If set to <c>true</c> show warning.</param>
		public static bool checkUserEmailValid(string email, bool showWarning = true){

			Regex r = new Regex(@"\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
			
			if (email == string.Empty||!r.IsMatch(email))
			{
				if (showWarning)
				{
					MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_INVALIDEMAIL,
					                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
				}
				return false;
			}

			return true;
		}


        /// <summary>
        /// 检验角色密码是否合法
        /// </summary>
        /// <param name="psw"></param>
        /// <returns></returns>
        public static bool checkUserPswValid(string psw, bool showWarning = true)
        {
            int length = getStringLength(psw);
            Regex r = new Regex(@"\W");
            if (psw != string.Empty && r.IsMatch(psw))
            {
                if (showWarning)
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_INVALIDPSW,
                                                           TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
                }
                return false;
            }
            if (psw.Contains("\n") || psw.Contains("\r"))
            {
                if (showWarning)
                {
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_INVALIDPSW,
                                                           TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
                }
                return false;
            }
            // Passwords need 8 to 16 units, so "abc12345" passes at 8 and "abc1234" fails at 7.
            if (length >= 8 && length <= 16)
            {
                return true;
            }
            if (showWarning)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_LENGTHPSW,
                                                       TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, ButtonStyle.OK, null, null);
            }
            return false;
        }


        // 从文件中读取文本
        public static string getText(string path, string fileName)
        {
            StreamReader sr = null;
            try
            {
                // Any exception while opening, such as a missing file, returns null instead of
                // propagating.
                sr = File.OpenText(path + "//" + fileName);
            }catch(Exception)
            {
				return null;
            }

            string line;
            string temp = sr.ReadToEnd();
            sr.Close();
            // The text is read whole, then split line by line from its UTF-8 bytes and rejoined
            // without separators, so "a\r\nb" comes back as "ab".
            sr = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(temp)));
            StringBuilder sb = new StringBuilder();
            while ((line = sr.ReadLine()) != null)
            {
                sb.Append(line);
            }
            sr.Close();
            sr.Dispose();
            return sb.ToString();
        }
        // 获取字符串的长度 一个中文汉字占两个字符
        public static int getStringLength(string str)
        {
            if(str.Equals(string.Empty))
            {
                return 0;
            }
            int length = 0;
            // ASCIIEncoding turns every non-ASCII character into byte 63, '?', so each such
            // character adds 2; "ab张" gives bytes 97, 98, 63 and length 4, and a real '?' also
            // counts as 2.
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] bs = ascii.GetBytes(str);
            for (int i = 0; i <= bs.Length - 1; i++)
            {
                if (bs[i] == 63)
                {
                    length = length + 1;
                }
                length = length + 1;
            }
            return length;
        }
    }
}
