/// <summary>
/// 系统错误
/// </summary>
public class ScSystemError : BasedProtoMsg
{
    /// <summary>
    /// 错误码, EnumErrorCode.code
    /// </summary>
    public string code {get;set;}
    /// <summary>
    /// 错误消息, 为了技术上可读, 不需要国际化
    /// </summary>
    public string message {get;set;}
    
}
