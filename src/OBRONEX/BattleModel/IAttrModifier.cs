/*
 * Base for attribute modifiers that rewrite an integer value in place and carry an Order number.
 */
namespace OBRONEX.BattleModel
{
    public abstract class IAttrModifier
    {
        public int Order { get; private set; }
        public abstract void Modify(ref int attribute);

        public IAttrModifier(int order)
        {
            this.Order = order;
        }
    }
}
