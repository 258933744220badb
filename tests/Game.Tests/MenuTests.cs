using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void APopManagersOpenPutsItsViewUnderTheAnchorAndWiresIt()
        {
            Harness.Start();
            GameObject anchor = new GameObject("PopAnchor");
            PopMainAboutManager manager = new GameObject("PopMainAboutControl").AddComponent<PopMainAboutManager>();
            manager.anchor = anchor.transform;

            manager.open(null);
            PopMainSettingMenu menu = null;
            Harness.Until(() => (menu = anchor.GetComponentInChildren<PopMainSettingMenu>()) != null && menu.isOpenedUI());

            Assert.NotNull(menu);
            Assert.Same(anchor.transform, menu.transform.parent);
            Assert.True(menu.isOpenedUI());
        }
    }
}
