/*
 * Builds requests and hands them to GameClient, and loads configuration tables from asset bundles
 * one after another. Authenticated sends put the gamer ID first among the string variables and the
 * serialized Passport first among the objects, while SendRequestNoAuth sends neither. Every send
 * goes through RequestData, which raises a reconnect notification when the client is closed and
 * decides sequencing by request type. ReloadSource chains LoadSource calls so that each table
 * starts loading only after the previous one has called back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Client;
using CYMEZO.Game;
using COTK;
using COTK.Helpers;
using DrasaNia.Framework;
using OBRONEX.BundleManager;

/// <summary>
/// 客户端助手。
/// </summary>
public static class ClientHelper
{
    #region 发送请求

    /// <summary>
    /// 最后一个发出的请求。
    /// </summary>
    private static RequestData LastSendData;

    /// <summary>
    /// The behaviour argument is not used; this overload forwards to the acknowledged
    /// SendRequest(type, vars).
    /// </summary>
    public static void SendRequest(this MonoBehaviour behaviour, Int32 type, params object[] vars)
    {
        SendRequest(type, vars);
    }

    public static void SendRequestNoAuth(Int32 type,Boolean needAck,  params object[] vars)
    {
        List<String> varTable = new List<String>();
        // Each value is turned into text with ToString, so a null argument throws before anything
        // is sent.
        varTable.AddRange(vars.Select(v => v.ToString()));

        // Passing null objects means ObjectTable is left unset on the request.
        RequestData(type, varTable, null, needAck);
    }	

    /// <summary>
    /// 发送请求。
    /// </summary>
    /// <param name="type">请求类型。</param>
    /// <param name="vars">字符串变量列表。</param>
    private static void SendRequest(Int32 type, Boolean needAck, params object[] vars)
    {
        // The gamer ID takes index 0, so the caller's values start at index 1.
        List<String> varTable = new List<String>() { LocalCache.Gamer.GamerID.ToString() };
        varTable.AddRange(vars.Select(v => v.ToString()));
        List<Byte[]> objTable = new List<byte[]>();
        objTable.Add(SerializationHelper.Serialize<Passport>(LocalCache.Gamer.Passport));
        RequestData(type, varTable, objTable, needAck);
        
    }

    /// <summary>
    /// 发送不需要确认的请求。
    /// </summary>
    public static void SendNoneReliableRequest(Int32 type, params object[] vars)
    {
        // Same path as SendRequest, but sent with needAck false.
        SendRequest(type, false, vars);
    }
	
	public static void SendRequest(Int32 type, params object[] vars)
	{
		SendRequest(type, true, vars);
	}

    /// <summary>
    /// 发送请求。
    /// </summary>
    /// <param name="type">请求类型。</param>
    /// <param name="varTable">字符串变量列表。</param>
    /// <param name="objTable">序列化对象列表。</param>
    public static void SendRequestData(Int32 type, List<String> varTable, List<Byte[]> objTable = null)
    {
        // When a list is passed in, the Passport is inserted into that same list at index 0, ahead
        // of the caller's objects. No gamer ID is added to varTable, and the request is always
        // acknowledged.
        if (objTable == null)
            objTable = new List<Byte[]>();
        objTable.Insert(0, SerializationHelper.Serialize<Passport>(LocalCache.Gamer.Passport));
        RequestData(type, varTable, objTable);
    }

    /// <summary>
    /// 请求链接吧。
    /// </summary>
    /// <param name="type">类型。</param>
    /// <param name="varTable">字符串变量表</param>
    /// <param name="objTable">对象表。</param>
    private static void RequestData(Int32 type, List<String> varTable, List<Byte[]> objTable = null, Boolean needAck = true)
    {
        GameClient game = GameClient.Instance();
        RequestData data = new RequestData
        {
            Type = type,
            VarTable = varTable,
        };

        if (objTable != null)
            data.ObjectTable = objTable;

        // Checking IsReconnecting first means only the first send after the connection closes sets
        // the flag and raises the Reconnecting notification.
        if (game.IsClosed && !game.IsReconnecting)
        {
            game.IsReconnecting = true;
            ClientNotifier.Instance().NotifyAll(NotifyType.Reconnecting, null);
        }

        // Every type except 4 and 18 is sent with sequencing on.
        Boolean needSequence =
            type != 4
            && type != 18;

        game.RequestData(data, needSequence, needAck);
    }

    #endregion

    #region 加载配置文件（分步加载）

    /// <summary>
    /// 解析加载配置文件。
    /// </summary>
    /// <param name="loadFuncs">配置文件加载函数列表。</param>
    /// <param name="i">当前正在加载的索引。</param>
    /// <param name="onLoadComplete">完成后的回调函数。</param>
    private static void LoadSourceRecursively(List<Action<Action>> loadFuncs, Int32 i, Action onLoadComplete)
    {
        // Each loader receives a continuation that starts the next index. The chain moves on only
        // when a loader calls it, so a loader that never calls back stops the chain, and
        // onLoadComplete never runs.
        if (i < loadFuncs.Count)
        {
            loadFuncs[i].Invoke(() =>
            {
                LoadSourceRecursively(loadFuncs, i + 1, onLoadComplete);
            });
        }
        else
        {
            // Reached once i equals the count, e.g. i = 20 for the 20 loaders in ReloadSource.
            if (onLoadComplete != null)
                onLoadComplete.Invoke();
        }
    }

    /// <summary>
    /// 重载配置文件资源。
    /// </summary>
    /// <param name="onLoadComplete">完成后的回调函数。</param>
    public static void ReloadSource(Action onLoadComplete)
    {
        // List order is load order. Each LoadSource<T> method group fits Action<Action> because it
        // takes the completion callback.
        List<Action<Action>> loads = new List<Action<Action>>()
        {
            LoadSource<SpecialActivitySource>
            , LoadSource<BattleSource>
            , LoadSource<BulletSource>
            , LoadSource<CampaignSource>
            , LoadSource<FormationSource>
            , LoadSource<GachaSource>
            , LoadSource<HeroSource>
            , LoadSource<ItemDropGroupSource>
            , LoadSource<ItemSource>
            , LoadSource<MobSource>
            , LoadSource<QuestSource>
            , LoadSource<RewardSource>
            , LoadSource<ShopSource>
            , LoadSource<SkillSource>
            , LoadSource<HeroForgeGroupSource>
            , LoadSource<LegendCampaignSource>
            , LoadSource<LegendSource>
            , LoadSource<BuffSource>
            , LoadSource<DeblockSource>
            , LoadSource<TowerSource>
        };

        LoadSourceRecursively(loads, 0, onLoadComplete);
    }

    /// <summary>
    /// 加载配置。
    /// </summary>
    /// <typeparam name="T">配置项类型。</typeparam>
    /// <param name="onLoadOver">加载完成后的回调方法。</param>
	public static void LoadSource<T>(Action onLoadOver) where T : ISource, new()
	{
        string typeName = typeof(T).Name;

        // The bundle and the asset inside it share the type's name.
        AssetBundleLoader.getInstance().loadAssetBundle(typeName, (bundle) => {
            if(bundle!=null){
                 int sourceVersion = GameClient.Instance().SourceVersion;

                byte[] objects = TextAssetHelper.Object2ByteArray((TextAsset)bundle.Load(typeName));
                try
                {
                    List<T> s_list = SerializationHelper.Deserialize<List<T>>(objects);
                    Dictionary<Int32, T> s_table = new Dictionary<Int32, T>();
                    foreach (T s in s_list)
                    {
                        // Every record is stamped with the client's current SourceVersion before
                        // the table is handed to SourceCache.
                        s.SourceVersion = sourceVersion;
                        s_table.Add(s);
                    }
                    SourceCache<T>.InitializeSourceTable(s_table, sourceVersion);
                    // The callback runs inside the try, so an exception thrown by onLoadOver is
                    // also caught and logged as a read failure for this type.
                    if (onLoadOver != null)
                        onLoadOver.Invoke();
                }
                catch (Exception e)
                {
                    // On failure the callback is not invoked, which halts any chain built by
                    // LoadSourceRecursively.
                    Debug.LogError("read failed: " + typeName);
                    Debug.LogError(e.StackTrace);
                }
                finally
                {
                    // Unloads the bundle after both success and failure.
                    AssetBundleLoader.getInstance().unloadAssetBundle(typeName,true);
                }
            }
            else
            {
                // A missing bundle is only logged; the callback is not invoked.
                Debug.LogError("load failed: " + typeName);
            }
           
        },false);
	}

    #endregion
}
