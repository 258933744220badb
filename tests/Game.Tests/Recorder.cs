/*
 * Records notifier events for tests: the constructor binds the instance to the ClientNotifier
 * singleton, each attributed method appends its type and arguments to Events, and Dispose unbinds
 * it. Tests make one in a using block, act, then read it with Count and Args. Only the sixteen
 * types listed below are heard; any other type is not recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using model;

namespace Game.Tests
{
    /// <summary>An observer bound through ClientNotifier, as the screens bind, that records what it is told.</summary>
    public class Recorder : IDisposable
    {
        /// <summary>
        /// Kept in arrival order; one type may appear many times.
        /// </summary>
        public readonly List<KeyValuePair<NotifyType, object[]>> Events = new List<KeyValuePair<NotifyType, object[]>>();

        public Recorder()
        {
            // Binding happens here, so events sent before the recorder is made are not seen.
            ClientNotifier.Instance().Bind(this);
        }

        public void Dispose()
        {
            // Without this the singleton keeps the recorder bound and it keeps recording after its
            // test.
            ClientNotifier.Instance().Unbind(this);
        }

        public int Count(NotifyType type)
        {
            // Zero when the type was never heard.
            return Events.Count(e => e.Key == type);
        }

        /// <summary>The arguments of the last event of type.</summary>
        public object[] Args(NotifyType type)
        {
            // Last with a predicate throws InvalidOperationException when no event of that type
            // was recorded.
            return Events.Last(e => e.Key == type).Value;
        }

        void Add(NotifyType type, GameEvent e)
        {
            // The type is passed in by each caller rather than read from the event.
            Events.Add(new KeyValuePair<NotifyType, object[]>(type, e.getArgs()));
        }

        /// <summary>
        /// Each method's attribute and its Add argument name the same NotifyType; a new type needs
        /// one such line.
        /// </summary>
        [Observer(NotifyType.GamerLogin)] public void GamerLogin(GameEvent e) { Add(NotifyType.GamerLogin, e); }
        [Observer(NotifyType.GamerChangeName)] public void GamerChangeName(GameEvent e) { Add(NotifyType.GamerChangeName, e); }
        [Observer(NotifyType.GamerChangeRMB)] public void GamerChangeRMB(GameEvent e) { Add(NotifyType.GamerChangeRMB, e); }
        [Observer(NotifyType.GamerChangeMoney)] public void GamerChangeMoney(GameEvent e) { Add(NotifyType.GamerChangeMoney, e); }
        [Observer(NotifyType.GamerChangeGameValue)] public void GamerChangeGameValue(GameEvent e) { Add(NotifyType.GamerChangeGameValue, e); }
        [Observer(NotifyType.ItemListUpdate)] public void ItemListUpdate(GameEvent e) { Add(NotifyType.ItemListUpdate, e); }
        [Observer(NotifyType.HeroAdd)] public void HeroAdd(GameEvent e) { Add(NotifyType.HeroAdd, e); }
        [Observer(NotifyType.MailListQuery)] public void MailListQuery(GameEvent e) { Add(NotifyType.MailListQuery, e); }
        [Observer(NotifyType.MailListAdd)] public void MailListAdd(GameEvent e) { Add(NotifyType.MailListAdd, e); }
        [Observer(NotifyType.ShopUpdate)] public void ShopUpdate(GameEvent e) { Add(NotifyType.ShopUpdate, e); }
        [Observer(NotifyType.GamerCreate)] public void GamerCreate(GameEvent e) { Add(NotifyType.GamerCreate, e); }
        [Observer(NotifyType.GachaQuery)] public void GachaQuery(GameEvent e) { Add(NotifyType.GachaQuery, e); }
        [Observer(NotifyType.SpecialActivityUpdate)] public void SpecialActivityUpdate(GameEvent e) { Add(NotifyType.SpecialActivityUpdate, e); }
        [Observer(NotifyType.HeroWikiQuery)] public void HeroWikiQuery(GameEvent e) { Add(NotifyType.HeroWikiQuery, e); }
        [Observer(NotifyType.SpecialActivityQueryDailyGacha)] public void SpecialActivityQueryDailyGacha(GameEvent e) { Add(NotifyType.SpecialActivityQueryDailyGacha, e); }
        [Observer(NotifyType.BlackListUpdate)] public void BlackListUpdate(GameEvent e) { Add(NotifyType.BlackListUpdate, e); }
    }
}
