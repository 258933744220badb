/*
 * Turns per-module refresh hours read from XML into refresh times and decides whether a module is
 * due. ParseXML fills deltaTime with hour offsets keyed by module name. Update converts those
 * offsets into DateTime points in refreshTime and clears every mark. MarkRefreshTime records a
 * module's last refresh in server time, and NeedRefresh compares that mark with the latest passed
 * point. Calls must go ParseXML, Update, then the queries, and the points stay on the date Update
 * last ran.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;
using System.Xml;

namespace COTK.Models
{
    /// <summary>
    /// Only deltaTime carries a ProtoMember, so a serialized copy keeps the parsed hours while
    /// refreshTime and latestRefreshTime start empty and must be rebuilt by Update and
    /// MarkRefreshTime.
    /// </summary>
    [ProtoContract]
    public class RefreshTimeConfiguration
    {
        /// <summary>
        /// 刷新时间点
        /// </summary>
        public Dictionary<string, List<DateTime>> refreshTime = new Dictionary<string, List<DateTime>>();

        /// <summary>
        /// 最后操作时间
        /// </summary>
        public Dictionary<string, DateTime> latestRefreshTime = new Dictionary<string, DateTime>();

        /// <summary>
        /// 刷新点间隔时间 如 小时：8，13，21表示/8/13/21点进行刷新
        /// </summary>
        [ProtoMember(1)]
        private Dictionary<string,List<float>> deltaTime = new Dictionary<string,List<float>>();

        private static readonly string REFRESH_NAME = "name";

        private static readonly string REFRESH_MODULE = "refreshtime";

        private static readonly string REFRESH_TIME = "time";

        /// <summary>
        /// 解析XML配置文件
        /// </summary>
        /// <param name="doc"></param>
        public void ParseXML(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            
            // Reads only direct children of the root named refreshtime, and each needs both name
            // and time attributes, since a missing one leaves a null attribute and its Value
            // access throws.
            XmlNodeList nodeList = root.SelectNodes(REFRESH_MODULE);
            foreach(XmlElement xe in nodeList)
            {
                string moduleName = xe.Attributes[REFRESH_NAME].Value;
                List<float> refreshPoints = SplitTimePoint(xe.Attributes[REFRESH_TIME].Value);
                
                // A later element with an already seen name replaces the earlier hour list instead
                // of merging with it.
                if(this.deltaTime.ContainsKey(moduleName))
                {
                    this.deltaTime[moduleName] = refreshPoints;
                }
                else
                {
                    this.deltaTime.Add(moduleName,refreshPoints);
                }
            }
        }

        /// <summary>
        /// 是否需要进行Update
        /// </summary>
        private void CheckNeedUpdate()
        {
        }

        /// <summary>
        /// 根据deltaTime，更新RefreshTime
        /// </summary>
        public void Update()
        {
            Debug.Log(System.DateTime.Now);
            // Every point is an hour offset from local midnight shifted by the server time
            // difference: hours 8,13,21 give 08:00, 13:00 and 21:00 on that day, and an offset of
            // 24 or more rolls into the next day.
            DateTime todayZero = System.DateTime.Now.Date + LocalCache.Server.ServerTimeDiff;
            this._lastUpdateZero = todayZero;
            try
            {
                foreach (string s in deltaTime.Keys)
                {
                    List<float> deltaList = deltaTime[s];

                    List<DateTime> refreshList = new List<DateTime>();

                    foreach(float deltaP in deltaList)
                    {
                        DateTime pointTime = todayZero.AddHours(deltaP);

                        refreshList.Add(pointTime);
                    }

                    if (this.refreshTime.ContainsKey(s))
                    {
                        this.refreshTime[s] = refreshList;
                    }
                    else
                    {
                        this.refreshTime.Add(s, refreshList);
                    }
                }
                // Marks are cleared after the points are rebuilt, so NeedRefresh returns true for
                // every module until MarkRefreshTime runs again.
                this.latestRefreshTime.Clear();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
            }
        }

        private System.DateTime? _lastUpdateZero = null;

        /// <summary>
        /// 分割时间条
        /// </summary>
        /// <param name="timePoints"></param>
        /// <returns></returns>
        private List<float> SplitTimePoint(string timePoints)
        {
            // For "8,13,21" this yields [8, 13, 21]; an empty piece, as in "8,,13", makes
            // float.Parse throw a FormatException that ParseXML does not catch.
            string[] timepoints = timePoints.Split(',');

            List<float> l = new List<float>();

            for (int i = 0; i < timepoints.Length; i++)
            {
                l.Add(float.Parse(timepoints[i]));
            }

            return l;
        }

        /// <summary>
        /// 获得一个模块的最近更新时间
        /// </summary>
        /// <param name="moduleName"></param>
        public DateTime? GetLatestRefreshTime(string moduleName)
        {
            if (this.latestRefreshTime.ContainsKey(moduleName))
            {
                return this.latestRefreshTime[moduleName];
            }
            return null;
        }

        /// <summary>
        /// 获得一个模块刷新的最近的时间点
        /// </summary>
        /// <param name="moduleName"></param>
        public DateTime? GetNearestUpdatedDatePoint(string moduleName)
        {
            DateTime latestRefreshTime = LocalCache.Server.ServerTime;

            if (this.latestRefreshTime.ContainsKey(moduleName))
            {
                latestRefreshTime = this.latestRefreshTime[moduleName];
            }

            DateTime? targetUpdateTime = null;

            if (this.refreshTime.ContainsKey(moduleName))
            {
                List<DateTime> refreshTimePoints = this.refreshTime[moduleName];

                // Keeps the last point in list order that is earlier than server time: with
                // ascending points 8,13,21 at 14:00 this is 13:00, and before 08:00 it stays null.
                foreach (DateTime dt in refreshTimePoints)
                {
                    if (dt.CompareTo(LocalCache.Server.ServerTime) < 0)
                    {
                        targetUpdateTime = dt;
                    }
                }
            }

            return targetUpdateTime;
        }

        /// <summary>
        /// 获得下一次刷新的时间
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        public DateTime? GetNearestTimeToUpdate(string moduleName)
        {
            DateTime latestRefreshTime = LocalCache.Server.ServerTime;

            if (this.latestRefreshTime.ContainsKey(moduleName))
            {
                latestRefreshTime = this.latestRefreshTime[moduleName];
            }

            DateTime? targetUpdateTime = null;

            if (this.refreshTime.ContainsKey(moduleName))
            {
                List<DateTime> refreshTimePoints = this.refreshTime[moduleName];

                // Takes the first point in list order that is later than server time: at 14:00
                // with 8,13,21 this is 21:00, and after 21:00 nothing qualifies and null is
                // returned.
                foreach (DateTime dt in refreshTimePoints)
                {
                    if (dt.CompareTo(LocalCache.Server.ServerTime) > 0)
                    {
                        targetUpdateTime = dt;
                        break;
                    }
                }
            }
            return targetUpdateTime;
        }


        /// <summary>
        /// 判断是否更新
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        public bool NeedRefresh(string moduleName)
        {
            DateTime? nearest = this.GetNearestUpdatedDatePoint(moduleName);
            DateTime? nextTime = this.GetNearestTimeToUpdate(moduleName);

            DateTime? lastTime = null;
            if (this.latestRefreshTime.ContainsKey(moduleName))
            {
                lastTime = this.latestRefreshTime[moduleName];
            }

            if ( nextTime== null || (nextTime!=null && LocalCache.Server.ServerTime.CompareTo(nextTime.Value)<0))
            {
                if (lastTime != null)
                {
                    // No refresh is needed only when a mark exists and either no point has passed
                    // yet or the mark is later than the latest passed point. At 14:00 with points
                    // 8,13,21, a mark at 13:30 gives false, while a mark at 12:00 or no mark gives
                    // true.
                    if (nearest == null || (nearest != null && lastTime.Value.CompareTo(nearest.Value) > 0))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 将刷新时间设置为当前时间
        /// </summary>
        /// <param name="moduleName"></param>
        public void MarkRefreshTime(string moduleName)
        {
            // Stores server time, matching the clock NeedRefresh compares it with.
            if (this.latestRefreshTime.ContainsKey(moduleName))
            {
                this.latestRefreshTime[moduleName] = LocalCache.Server.ServerTime;
            }
            else
            {
                this.latestRefreshTime.Add(moduleName, LocalCache.Server.ServerTime);
            }
        }
    }
}
