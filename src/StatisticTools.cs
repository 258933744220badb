/*
 * Forwards account, payment, currency and level events to the Umeng GA and Analytics classes and
 * to the DC agent classes. For login it also reports player info to ChameleonSDK. The methods are
 * static and share only the inited flag, and most end with AppDelegate.RestoreSignal after the
 * native calls.
 */
using UnityEngine;
using System;
using Umeng;
using COTK.Game;
using COTK.Plugin;
using chameleon;

/// <summary>
/// 数据统计（分析）工具类
/// 这个工具类的作用，是将上/下游游戏(interface)的各个api给隔离
/// 如果你想切换使用什么上/下游游戏的统计api(interface)，可以直接修改这个类
/// 
/// </summary>
public class StatisticTools
{
	/// <summary>
	/// 我们自己当前使用的DataEyeAPP的id
	/// </summary>
	private const string DATAEYE_APPID = "YOUR_DATAEYE_APP_ID";
	/// <summary>
	/// 我们自己当前使用的Umeng的APPID
	/// </summary>
	private const string UMENG_APPID = "YOUR_UMENG_APP_KEY";
	/// <summary>
	/// 渠道的ID / 这里暂时是SDK名字
	/// </summary>
	private static string CHANNEL_ID
	{
		get
		{
			return VarHolder.SDK;
		}
	}

	/// <summary>
	/// 是否已经初始化
	/// </summary>
	private static bool inited = false; 

	/// <summary>
	/// 初始化统计工具
	/// </summary>
	/// <returns>void</returns>
	public static void InitStatisticTools()
	{
		// The inited flag makes repeat calls do nothing, so the channel ID, read from
		// VarHolder.SDK at this moment, must be set before the first call.
		if(!inited)
		{
			inited = true;
			Analytics.StartWithAppKeyAndChannelId(UMENG_APPID,CHANNEL_ID);
			DCAgent.onResume();
			AppDelegate.RestoreSignal();
		}
	}

	public static void Login(string account,int level,int serverID)
	{
		string platform = "android";
		GA.SetUserInfo(account,GA.Gender.Unknown,0,platform);
		GA.SetUserLevel(level.ToString());
		DCAccount.login();
		DCAccount.setAccountName(account);
		DCAccount.setLevel(level);
		DCAccount.setGameServer(serverID.ToString());
		// Chameleon player info takes the ID, name and server from LocalCache rather than the
		// account and serverID arguments, so LocalCache.Gamer must be loaded before Login.
		ChameleonSDK.submitPlayerInfo(LocalCache.Gamer.GamerID.ToString(),LocalCache.Gamer.Name,level.ToString(),LocalCache.serverID,LocalCache.serverID.ToString());
		ChameleonSDK.antiAddiction();
		AppDelegate.RestoreSignal();
	}

	public static void Logout()
	{
		DCAccount.logout();
		AppDelegate.RestoreSignal();
	}

	public static void ReadyToPay(String orderID,int amountOfMoney)
	{
		DCVirtualCurrency.OnCharge(orderID,amountOfMoney,"CNY","ingame");
		AppDelegate.RestoreSignal();
	}

	public static void PayOver(String orderID,int amountOfMoney)
	{
		// The third argument is ten times the amount, so a payment of 6 is reported with 60.
		GA.Pay(amountOfMoney,GA.PaySource.Source9,amountOfMoney*10);
		DCVirtualCurrency.OnChargeSuccess(orderID);
		AppDelegate.RestoreSignal();
	}

	/// <summary>
	///  消费虚拟货币的API
	/// </summary>
	/// <param name="costWay">消费途径</param>
	/// <param name="amount">消费数量</param>
	/// <param name="left">消费后剩余多少</param>
	/// <param name="valueType">消费类型</param>
	/// <returns></returns>
	public static void CostVirtualCurrency(string costWay, int amount, int left, CYMEZO.Game.GameValueType valueType)
	{
		// The enum is sent to DC as its integer value in text, so a member with value 2 is
		// reported as "2".
		int _valueType = (int)valueType;

		GA.Use(costWay, 1, amount);		// 和友盟有点细节区别
		if (valueType == CYMEZO.Game.GameValueType.Money) {
			UnityEngine.Debug.Log ("cost money: " + amount + " left: " + left);
		}
				
		UnityEngine.Debug.Log ("costWay :"+ amount);
		DCCoin.lost(costWay,amount,left,_valueType.ToString());
		AppDelegate.RestoreSignal();
	}
		
	/// <summary>
	///  增加虚拟货币的API
	/// </summary>
	/// <param name="gainWay">增加虚拟货币的途径</param>
	/// <param name="amount">增加的数量</param>
	/// <param name="left">增加后的總共是多少</param>
	/// <param name="valueType">增加虚拟货币的类型</param>
	/// <returns></returns>
	public static void GainVirtualCurrency(string gainWay, int amount, int left, CYMEZO.Game.GameValueType valueType)
	{
		int _valueType = (int)valueType;
		UnityEngine.Debug.Log ("gainway :" + amount);
		DCCoin.gain(gainWay,amount,left,_valueType.ToString());
		AppDelegate.RestoreSignal();

	}


	/// <summary>
	/// Level results go only to GA and, unlike the currency and account methods, skip
	/// RestoreSignal.
	/// </summary>
	public static void OnLevelConquer(int level)
	{
		GA.FinishLevel(level.ToString());
	}

	public static void OnLevelFailed(int level)
	{
		GA.FailLevel(level.ToString());
	}

	public static void OnRegistSuccess(String account)
	{
	}
}
