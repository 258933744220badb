/*
 * Splits a leader skill description stored as "long|simple" text, so "A|B" gives long text "A" and
 * simple text "B".
 */
using UnityEngine;
using System;

namespace utils
{
    public class LeaderSkillDescHelper
    {
        public LeaderSkillDescHelper()
        {
        }

        public static string getSimpleDesc(string longDesc)
        {
            // Without a '|' separator the simple text is empty, while getLongDesc returns the
            // whole string.
            if(longDesc.Split('|').Length < 2) 
            {
                return string.Empty;
            }
            return longDesc.Split('|')[1];
        }

        public static string getLongDesc(string longDesc)
        {
            return longDesc.Split('|')[0];
        }
    }
}
