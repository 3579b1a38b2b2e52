/// <summary>
/// 服务器端返回的心跳包, keep alive messages not had "message" property.
/// </summary>
public class ScSystem_keep_alive : BasedProtoMsg
{
    /// <summary>
    /// 客户端发送时的时间戳, 来自客户端
    /// </summary>
    public string clientTimeMillis {get;set;}
    /// <summary>
    /// 服务器端当前时间
    /// </summary>
    public string serverTime {get;set;}
    
}
