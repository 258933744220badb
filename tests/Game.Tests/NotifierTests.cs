/*
 * Checks ClientNotifier's binding by [Observer] attributes: objects are bound, told of events by
 * NotifyAll or Notify<T>, and unbound, with Screen recording in Heard what reached it. Screen's
 * two methods register under GamerSign and GamerBuyMonthVIP, Panel inherits them unchanged, and
 * Broken's handler throws.
 */
using System;
using System.Collections.Generic;
using COTK;
using model;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>ClientNotifier: [Observer] methods bound per object and told of each NotifyType.</summary>
    public class NotifierTests
    {
        public class Screen : MonoBehaviour
        {
            public List<string> Heard = new List<string>();

            [Observer(NotifyType.GamerSign)]
            public void OnSign(GameEvent e) { Heard.Add("sign " + e.getArgs().Length); }

            [Observer(NotifyType.GamerBuyMonthVIP)]
            public void OnVip(GameEvent e) { Heard.Add("vip"); }
        }

        /// <summary>
        /// Adds nothing but is a different type, so Notify&lt;Screen&gt; can be seen passing it by.
        /// </summary>
        public class Panel : Screen
        {
        }

        public class Broken
        {
            [Observer(NotifyType.GamerSign)]
            public void OnSign(GameEvent e) { throw new InvalidOperationException(); }
        }

        [Fact]
        public void EachObserverMethodHearsItsTypeOnceAndAThrowingOneDoesNotStopTheRest()
        {
            var notifier = new ClientNotifier();
            var broken = new Broken();
            var screen = new GameObject("screen").AddComponent<Screen>();

            // Bind answers true for an object's first binding and false for a repeat.
            Assert.True(notifier.Bind(broken));
            Assert.True(notifier.Bind(screen));
            Assert.False(notifier.Bind(screen));
            // Broken's GamerSign handler throws here, yet screen still hears both events, so the
            // throw stays inside the notifier.
            notifier.NotifyAll(NotifyType.GamerSign);
            notifier.NotifyAll(NotifyType.GamerBuyMonthVIP);

            Assert.Equal(new[] { "sign 0", "vip" }, screen.Heard);
        }

        [Fact]
        public void NotifyOfATypeReachesOnlyObjectsBoundUnderThatType()
        {
            var notifier = new ClientNotifier();
            var screen = new GameObject("screen").AddComponent<Screen>();
            var other = new GameObject("other").AddComponent<Panel>();
            notifier.Bind(screen);
            notifier.Bind(other);

            // Only screen hears it, though Panel derives from Screen: the match is on the exact
            // bound type.
            notifier.Notify<Screen>(NotifyType.GamerBuyMonthVIP);

            Assert.Equal(new[] { "vip" }, screen.Heard);
            Assert.Empty(other.Heard);
        }

        [Fact]
        public void AnUnboundObjectHearsNothingMore()
        {
            var notifier = new ClientNotifier();
            var screen = new GameObject("screen").AddComponent<Screen>();
            notifier.Bind(screen);

            notifier.Unbind(screen);
            notifier.NotifyAll(NotifyType.GamerSign);

            Assert.Empty(screen.Heard);
            // Binding again succeeds, so Unbind removed the object entirely.
            Assert.True(notifier.Bind(screen));
        }
    }
}
