/// <summary>
/// 用户请求钱包与红包提供的信息.
/// request: type=11401,  {"type": 11401, "accessToken": "xxxx"}
/// response: type=11401, {"type": 11401, "data" : {"wallet": Ps:RedPacketWallet}}
/// </summary>
public class ScRedPacketGetWallet : BasedProtoMsg
{
    /// <summary>
    /// 用户红包钱包
    /// </summary>
    public PsRedPacketWallet wallet {get;set;}
    
}
