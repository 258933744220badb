/*
 * Sets an attribute to coef times it, truncated to an integer, plus bias: 100 with coef 1.5 and
 * bias 10 becomes 160.
 */
namespace OBRONEX.BattleModel
{
    public class LinearModifier:IAttrModifier
    {
        private float _coef;
        private int bias;
        public LinearModifier(int order, float coef, int bias):base(order)
        {
            _coef = coef;
            this.bias = bias;
        }
        public override void Modify(ref int attribute)
        {
            //切记，不能用 attribute *=_coef+bias。那样在循环时，新的attribute会被污染到有害的值
            attribute = (int)(attribute*_coef)+bias;
        }
    }
}
