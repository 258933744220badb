using System;

namespace Utils.Notifier
{
	/// <summary>
	/// Base of the red-dot checkers: CheckNeedNotify counts what is waiting, and UpdateNotifier
	/// tells the owner, through the notifier it gave, to read that count again.
	/// </summary>
	public abstract class INotifyChecker
	{
		private Action notifier;

		public INotifyChecker(Action notifier)
		{
			this.notifier = notifier;
		}

		public abstract int CheckNeedNotify();

		public abstract void UnBind();

		protected void UpdateNotifier()
		{
			if (notifier != null)
			{
				notifier();
			}
		}
	}
}
