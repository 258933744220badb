namespace DrasaNia.Framework
{
	/// <summary>
	/// 源数据接口
	/// </summary>
	public interface ISource
	{
		/// <summary>
		/// Source data carries an ID, a read-only name, a status, a version, and an Initialize
		/// call.
		/// </summary>
		int SourceID
		{ get; set; }
		
		string SourceName
		{ get; }
		
		SourceStatus SourceStatus
		{ get; set; }
		
		int SourceVersion
		{ get; set; }
		
		void Initialize();
	}
}
