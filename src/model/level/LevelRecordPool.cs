/*
 * Keeps normal and active level records by level index, refreshed from a levelRcdPool XML node,
 * and notifies observers after each refresh. Normal records persist across updates and are updated
 * in place; active records are rebuilt from scratch each time.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

namespace model.level
{
	public class LevelRecordPool : IObservable<GameEvent>
	{
		protected const float UPDATE_TIME_PERIOD = 60f;
		protected Dictionary<int, LevelRecord> records;
		protected Dictionary<int, LevelRecord> activeRecords;
		protected float lastUpdateTime;

		public LevelRecordPool ()
		{
			this.records = new Dictionary<int, LevelRecord> ();
			this.activeRecords = new Dictionary<int, LevelRecord> ();
		}

		public void updateData (XmlNode data)
		{
			// data must contain a levelRcdPool child; otherwise node is null and the next call
			// throws.
			XmlNode node = data.SelectSingleNode ("levelRcdPool");
			XmlNodeList list = node.SelectNodes ("levelRcdNormal");
			foreach (XmlNode node2 in list) {
				LevelRecord record = new LevelRecord (node2);
				if (this.records.ContainsKey (record.getLevelIndex ())) {
					LevelRecord record2 = this.records [record.getLevelIndex ()];
					// Copying into the stored object keeps valid any references that other code
					// holds to it.
					record.dumpTo (record2);
				} else {
					this.records.Add (record.getLevelIndex (), record);
				}
			}
			this.activeRecords.Clear ();
			XmlNodeList list2 = node.SelectNodes ("levelRcdActive");
			foreach (XmlNode node2 in list2) {
				LevelRecord record = new LevelRecord (node2);
				// Two active entries with the same index make Dictionary.Add throw.
				this.activeRecords.Add (record.getLevelIndex (), record);
			}
			if (node.Attributes ["levelRcdLastUpdateTime"] != null) {
				int num = int.Parse (node.Attributes ["levelRcdLastUpdateTime"].Value);
				// The attribute is an offset from now: at Time.time 100, a value of 30 stores 130.
				this.lastUpdateTime = UnityEngine.Time.time + num;
			}
			this.notifyData ();
		}

		public void notifyData ()
		{
			GameEvent eve = new GameEvent (EventConstants.EVT_LEVELUPDATED);
			this.NotifyAll (eve);
		}

		public global::model.level.LevelRecord getLevelRecord (int index, LevelCategory cate)
		{
			LevelRecord result = null;
			if (cate == LevelCategory.ACTIVE) {
				if (activeRecords.ContainsKey (index)) {
					result = activeRecords [index];
				}
			} else {
				if (records.ContainsKey (index)) {
					result = records [index];
				}
			}
			// Returns null when the index is absent from the chosen table.
			return result;
		}

		public Dictionary<int, LevelRecord> getAllLevelRecords ()
		{
			return this.records;
		}

		public Dictionary<int, LevelRecord> getAllLevelActiveRecords ()
		{
			return this.activeRecords;
		}

		public void clean ()
		{
			this.records.Clear ();
			this.activeRecords.Clear ();
		}
	}

}
