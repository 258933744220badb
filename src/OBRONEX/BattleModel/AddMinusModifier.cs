/*
 * Attribute modifier that adds a fixed amount, so a negative value subtracts; order goes to the
 * base class.
 */
namespace OBRONEX.BattleModel {
	/// <summary>
	/// 加法减法属性修改器
	/// </summary>
	public class AddMinusModifier:IAttrModifier {

		private int _value;

		public AddMinusModifier(int order, int value):base(order) {
			_value = value;
		}

		public override void Modify(ref int attribute) {
			attribute = attribute + _value;
		}
	}
}
