/*
 * Declares an updater whose update call receives the owning HeroUnitModel.
 */
using COTK.Controllers.LineBattle;
using COTK.Models;
using OBRONEX.BattleModel;
using utils;

namespace COTK.Controllers
{
    public interface IUnitUpdater
    {
        void update(HeroUnitModel owner);
    }
}
