/// <summary>
/// 客户端发送的心跳包
/// </summary>
public class CsSystem_keep_alive : BasedProtoMsg
{
    /// <summary>
    /// 客户端时间戳
    /// </summary>
    public string clientTimeMillis {get;set;}
    /// <summary>
    /// 客户端上次心跳收到要求服务器返回的时间戳, 客户端首次心跳时填0代表不要求
    /// </summary>
    public string pingTimeMillis {get;set;}
    
}
