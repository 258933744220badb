/*
 * Grants fury to a side. It always broadcasts a FURY_RECOVER event carrying the amount on the
 * owner's character. For the player side it then launches a flying fury animation; for any other
 * side it adds the fury straight to that side's recorder, when one exists.
 */
using COTK.Models;
using model.fury;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class FuryRecoverEffect: IEffect
    {
        private GameSide side;
        int furyCount;
        /// <summary>
        /// Counts animations that have started but not finished. Each new one is delayed 0.2 per
        /// pending one, so a third overlapping animation waits 0.4; its completion callback
        /// decrements the count.
        /// </summary>
        int concurrentCount;
        public FuryRecoverEffect (GameSide side, int furyCount, HeroUnitModel heroModel) : base(heroModel)
        {
            this.side = side;
            this.furyCount = furyCount;
        }
        public override void effectOn (IBattleUnit attackable)
        {

            BattleEvent evt = new BattleEvent(BattleEventType.FURY_RECOVER);
            evt.AddArg(furyCount);
            heroOwner.character.NotifyAll(evt);
            if (side == GameSide.player)
            {
                efx.AngerFlyEffect effect = new efx.AngerFlyEffect(heroOwner.getRenderPosition(), furyCount, delegate {
                    concurrentCount--;
                }, concurrentCount * 0.2f);
                GameManager.getInstance().getEfxManager().addEffect(effect);

                concurrentCount++;
            }
            else
            {

                if ((GameManager.getInstance().battleManager.GetFuryRecorder(side)) != null)
                {
                    GameManager.getInstance().battleManager.GetFuryRecorder(side).addFury(furyCount);
                }
            }
        }

    }
}
