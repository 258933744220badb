/*
 * Routes game notifications to UI objects by reflection. Bind scans the public methods of the
 * compile-time type T for [Observer] attributes, wraps each one as a NotifyObserver and files it
 * under every NotifyType its attributes name. NotifyAll then calls every handler filed under a
 * type, while Notify<T> calls only those bound through the same type name. Unbind drops an
 * object's handlers from every list, and _addedListeners records which objects are bound so that a
 * second Bind of the same object is refused.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

using DrasaNia.Framework;
using model;

namespace COTK
{
    public class ClientNotifier
    {
        /// <summary>
        /// Handlers for each NotifyType, kept in bind order; one NotifyObserver is shared by every
        /// type that its method's attributes list.
        /// </summary>
        private Dictionary<NotifyType, List<NotifyObserver>> _observerTable = new Dictionary<NotifyType, List<NotifyObserver>>();

        private List<object> _addedListeners = new List<object>();

        public ClientNotifier() { }

        private static readonly ClientNotifier _instance = new ClientNotifier();

        public static ClientNotifier Instance()
        {
            return _instance;
        }

        public bool Bind<T>(T ui)
        {
            if (ui == null)
            {
                return false;
            }

            // ModuleKey comes from T, not ui.GetType(), so Bind<ClientModule>(this) stores
            // "ClientModule" and only Notify<ClientModule> will reach those handlers.
            var moduleKey = typeof(T).Name;

            // check whether it is added or not
            if (_addedListeners.Has(u => u == (object)ui) == false)
            {
                _addedListeners.Add(ui);
                // GetMethods on typeof(T) returns public methods only, so a private [Observer]
                // method is never bound.
                var methodList = typeof(T).GetMethods();
                foreach (var method in methodList)
                {
                    var attributes = method.GetCustomAttributes(typeof(Observer), false);
                    if (attributes.Length == 0)
                    {
                        continue;
                    }

                    var notifyReceiver = new NotifyObserver();
                    notifyReceiver.ModuleKey = moduleKey;
                    notifyReceiver.owner = ui;
                    // The explicit cast throws unless ToDelegate yields an Action<GameEvent>; by
                    // that point ui is already recorded in _addedListeners.
                    notifyReceiver.Action = (Action<GameEvent>)method.ToDelegate(ui);

                    foreach (var attribute in attributes)
                    {
                        var observer = (Observer)attribute; ;
                        if (!_observerTable.ContainsKey(observer.Type))
                        {
                            _observerTable.Add(observer.Type, new List<NotifyObserver>());
                        }
                        _observerTable[observer.Type].Add(notifyReceiver);
                    }
                }

                return true;
            }

            return false;
        }

        public void Unbind<T>(T ui)
        {
            var moduleKey = typeof(T).Name;
            var keyList = _observerTable.Keys.ToList();
            foreach (var key in keyList)
            {
                var observers = _observerTable.Get<NotifyType, List<NotifyObserver>>(key);
                // Matches by reference, so every handler the object registered is removed,
                // whatever type it was bound as.
                observers.RemoveAll(o => o.owner == (object)ui);
            }

            _addedListeners.RemoveAll(u => u == (object)ui);
        }

        public List<T> FindAll<T>()
        {
            return _addedListeners.FindAll(u => u is T).Select(u => (T)u).ToList();
        }

        public void NotifyAll(NotifyType notifyType, GameEvent e = null)
        {
            // ToList copies the handlers so that one of them can Bind or Unbind during dispatch
            // without breaking the loop.
            var notifiers = _observerTable.Get<NotifyType, List<NotifyObserver>>(notifyType, new List<NotifyObserver>()).ToList();
            foreach (var notifier in notifiers)
            {
                try
                {
                    // A null event becomes a fresh GameEvent for each handler, so handlers never
                    // share one default instance.
                    notifier.Action((e == null) ? new GameEvent() : e);
                }
                catch (Exception exception)
                {
                    // Logging here lets the remaining handlers still run after one of them throws.
                    UnityEngine.Debug.LogException(exception);
                }
            }
        }

        public void Notify<T>(NotifyType notifyType, GameEvent e = null)
            where T : UnityEngine.MonoBehaviour
        {
            var notifiers = _observerTable.Get<NotifyType, List<NotifyObserver>>(notifyType, new List<NotifyObserver>()).ToList();
            var moduleKey = typeof(T).Name;
            foreach (var notifier in notifiers)
            {
                if (moduleKey != notifier.ModuleKey)
                {
                    continue;
                }

                try
                {
                    // Unlike NotifyAll, a handler that throws is passed over without being logged.
                    notifier.Action((e == null) ? new GameEvent() : e);
                }
                catch
                {
                }
            }
        }
    }

    public class NotifyObserver
    {
        public string ModuleKey;

        public object owner;

        public Action<GameEvent> Action;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class Observer : Attribute
    {
        public NotifyType Type;

        public Observer(NotifyType notifyType)
        {
            this.Type = notifyType;
        }
    }
}
