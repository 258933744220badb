/*
 * In-memory store of source records keyed by SourceID, kept separately for each closed type T
 * because static fields are per generic instantiation. The table and the list are replaced
 * together by InitializeSourceTable, and after that UpdateSource and DeleteSource keep them in
 * step for existing IDs. GetCurrentVersion returns the version stored at initialization, for
 * callers to compare records against.
 */
using System.Collections.Generic;
using System.Linq;

namespace DrasaNia.Framework
{
	/// <summary>
	/// 是用来存放游戏源代码表格到内存中的静态类
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public static class SourceCache<T>
        where T :  ISource, new()
    {
		private static int _currentSourceVersion = 0;
		public static T GetSource(int sourceID)
        {
            if (!_sourceTable.ContainsKey(sourceID))
            {
                // A missing ID gives default(T), which is null for a class T.
                return default(T);
            }
            return _sourceTable[sourceID];
        }

        public static IEnumerable<T> GetSourceList()
        {
			// Returns the live list, so later updates and deletions show up to anyone holding the
			// result.
			return _sourceList;
        }

        public static List<T> GetSourceList(List<int> sourceIDList)
        {
            List<T> list = new List<T>();
            foreach (int sourceID in sourceIDList)
            {
                T t = GetSource(sourceID);
                // IDs that are not in the table are skipped, so the result can be shorter than the
                // input.
                if (t != null)
                {
                    list.Add(t);
                }
            }
            return list;
        }

        static Dictionary<int, T> _sourceTable = new Dictionary<int, T>();
		static List<T> _sourceList = new List<T>();

        /// <summary>
        /// 初始化源代码
        /// </summary>
        /// <param name="table"></param>
		public static void InitializeSourceTable(
            Dictionary<int, T> table, 
            int currentSourceVersion)
        {
			_currentSourceVersion = currentSourceVersion;
            // The dictionary passed in is stored directly, so any later change the caller makes to
            // it also changes this cache.
            _sourceTable = table;
            _sourceList = table.Values.ToList();
        }

        public static int GetCurrentVersion()
        {
            return _currentSourceVersion;
        }


        public static void UpdateSource(T t)
        {
            // Only records that are already cached get replaced; a new SourceID is ignored.
            if (!_sourceTable.ContainsKey(t.SourceID))
            {
                return;
            }
            _sourceTable[t.SourceID] = t;

            // The replaced record moves to the end of the list; for example, IDs [1, 2, 3] become
            // [1, 3, 2] after record 2 is updated.
            _sourceList.RemoveAll(s => s.SourceID == t.SourceID);
            _sourceList.Add(t);
        }

        public static void DeleteSource(int sourceID)
        {
            if (!_sourceTable.ContainsKey(sourceID))
            {
                return;
            }
            _sourceTable.Remove(sourceID);

            _sourceList.RemoveAll(s => s.SourceID == sourceID);
        }
    }
}
