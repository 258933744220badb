// Stand-in for the DataEye analytics plugin (DCAgent, DCAccount, DCVirtualCurrency, DCCoin): each call is
// logged, nothing is sent.
using UnityEngine;

public static class DCAgent
{
    /// <summary>
    /// Pausing and resuming only log here; DataEye's agent uses these calls to time the player's
    /// sessions.
    /// </summary>
    public static void onPause()
    {
        Debug.Log("[DataEye] pause");
    }

    public static void onResume()
    {
        Debug.Log("[DataEye] resume");
    }
}

public static class DCAccount
{
    public static void login()
    {
        Debug.Log("[DataEye] account login");
    }

    public static void logout()
    {
        Debug.Log("[DataEye] account logout");
    }

    public static void setAccountName(string name)
    {
        Debug.Log("[DataEye] account name " + name);
    }

    public static void setLevel(int level)
    {
        Debug.Log("[DataEye] account level " + level);
    }

    public static void setGameServer(string server)
    {
        Debug.Log("[DataEye] game server " + server);
    }
}

public static class DCVirtualCurrency
{
    public static void OnCharge(string orderId, double amount, string currency, string payType)
    {
        Debug.Log(string.Format("[DataEye] charge {0}: {1} {2} by {3}", orderId, amount, currency, payType));
    }

    public static void OnChargeSuccess(string orderId)
    {
        Debug.Log("[DataEye] charge success " + orderId);
    }
}

public static class DCCoin
{
    public static void gain(string reason, long amount, long left, string coinType)
    {
        Debug.Log(string.Format("[DataEye] coin {0} gain {1} by {2}, left {3}", coinType, amount, reason, left));
    }

    public static void lost(string reason, long amount, long left, string coinType)
    {
        Debug.Log(string.Format("[DataEye] coin {0} lost {1} by {2}, left {3}", coinType, amount, reason, left));
    }
}
