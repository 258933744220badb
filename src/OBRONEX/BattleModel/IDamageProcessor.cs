/*
 * Base for observers with a fixed Priority; Character runs its damage processors lowest Priority
 * first.
 */
namespace OBRONEX.BattleModel
{
    public abstract class IDamageProcessor : model.IObserver<BattleEvent>
    {
        public readonly int Priority;

        public abstract void update(model.IObservable<BattleEvent> notifier, BattleEvent evt);

        public IDamageProcessor(int priority)
        {
            Priority = priority;
        }
    }
}
