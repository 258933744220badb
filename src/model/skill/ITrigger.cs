using COTK.Models;
namespace model.skill
{
	/// <summary>
	/// IsTrigger tests one event against one unit.
	/// </summary>
	public interface ITrigger
	{
		/// <summary>
		/// 检查是否被触发
		/// </summary>
		/// <returns>true if triggered.</returns>
		/// <param name="evt">Evt.</param>
		bool  IsTrigger (HeroUnitModel heroModel,GameEvent evt);
        /// <summary>
        /// SetEnable toggles whether the trigger is active, separate from ResetTrigger.
        /// </summary>
        void SetEnable(bool enable);
        /// <summary>
        /// 复原触发条件
        /// </summary>
         void ResetTrigger();
		/// <summary>
		/// Receives the effect produced once the trigger has fired.
		/// </summary>
		void ProcessTriggeredEffect (IEffect triggered);
	}
}
