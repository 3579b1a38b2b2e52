/// <summary>
/// 版本控制参数
/// </summary>
public class CsSystem_VersionController : BasedProtoMsg
{
	/// <summary>
	/// 客户端版本
	/// </summary>
	public string appVersion {get;set;}
	/// <summary>
	/// 参数类型 eg: com.3rd.pay2
	/// </summary>
	public string optionId {get;set;}
	
}
