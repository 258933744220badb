namespace DrasaNia.Framework
{
	/// <summary>
	/// 代表可加密的源数据，必需实现的接口，以保证加密后不会丢失加密的对称加密的Key
	/// </summary>
	public interface IEncryptData
	{
		/// <summary>
		/// The key is a settable string property on the data object itself.
		/// </summary>
		string EncryptKey
		{ get; set; }
	}
}
