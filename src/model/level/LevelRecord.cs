/*
 * Holds one level's state: opened, passed and active flags, time remaining and the hero IDs used.
 * dumpTo copies this state into another record, which LevelRecordPool uses to refresh an existing
 * entry in place.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace model.level
{
	public class LevelRecord
	{
		protected bool	isOpened;
		protected bool	isPassed;
		protected bool isActive;
		protected List<int> heros;
		protected int levelIndex;
		protected int timeRemain;


		public LevelRecord(XmlNode root){
			if (root != null) {
				this.initData (root);
			}
		}

		public void dumpTo(LevelRecord record){
			record.setIsActive (this.isActive);
			record.setIsOpened (this.isOpened);
			record.setIsPassed (this.isPassed);
			record.setTimeRemain(this.timeRemain);
			// The hero list is handed over by reference, so both records then share one list.
			// levelIndex is not copied.
			record.setHeros (this.heros);
		}

		public void setHeros (List<int> heros)
		{
			// Stores the caller's list itself, not a copy.
			this.heros = heros;
		}

		public void setTimeRemain (int timeRemain)
		{
			this.timeRemain = timeRemain;
		}

		public int getTimeRemain ()
		{
			return this.timeRemain;
		}

		public List<int> getHeros ()
		{
			return this.heros;
		}

		public int getLevelIndex ()
		{
			return this.levelIndex;
		}

		public bool checkIsActive ()
		{
			return this.isActive;
		}

		public bool checkIsOpened ()
		{
			return this.isOpened;
		}

		public bool checkIsPassed ()
		{
			return this.isPassed;
		}

		public void setIsActive (bool isActive)
		{
			this.isActive = isActive;
		}

		public void setIsOpened (bool isOpened)
		{
			this.isOpened = isOpened;
		}

		public void setIsPassed (bool isPassed)
		{
			this.isPassed = isPassed;
		}

		public void addHeros (int heroID)
		{
			// Needs a list from setHeros first; IDs already present are skipped.
			if (!this.heros.Contains (heroID)) {
				this.heros.Add (heroID);
			}
		}

		public void initData (XmlNode data)
		{
		}
	}
}
