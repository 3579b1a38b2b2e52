/// <summary>
/// 服务器端版本控制参数信息
/// </summary>
public class ScSystem_VersionController : BasedProtoMsg
{
    /// <summary>
    /// 请求版本
    /// </summary>
    public string appVersion {get;set;}
    /// <summary>
    /// 参数类型
    /// </summary>
    public string optionId {get;set;}
    /// <summary>
    /// =0 不显示; >0 显示
    /// </summary>
    public string value {get;set;}
    
}
