/*
 * Static fields for login state, user identity and token, and the details of a pending purchase,
 * open to any code with no locking. They start empty, null, zero or at set defaults.
 */
using System;
using DrasaNia.Framework;

namespace COTK.Game
{
  public class VarHolder
  {
    public static String UserID = string.Empty;
    public static String SDK = string.Empty;

    public static bool Logined = false;
    public static bool ShowLoginWindow = true;
    public static string UserToken = null;
    public static string UserBuyItemSubject = null;
    public static string UserBuyToken = null;
    public static string UserPayInfo = null;
    public static int UserPayAmount = 0;
    public static bool Relogin = false;
    public static bool ShowNoneFormation = false;
  }



}
