/*
 * Observer whose update receives both the notifying IObservable and its event value.
 */
using System;

namespace model
{
	public interface IObserver<T>
	{
		void update(IObservable<T> notifier, T evt);
	}
}
