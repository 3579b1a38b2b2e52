/// <summary>
/// 服务器端返回
/// </summary>
public class ScRedPacketWithdraw : BasedProtoMsg
{
    /// <summary>
    /// 新创建的提现订单
    /// </summary>
    public PsWithdrawalOrder withdrawalOrder {get;set;}
    /// <summary>
    /// 提现后的钱包, 此返回值为调用CsRedPacketGetWallet()请求的等效返回值
    /// </summary>
    public PsRedPacketWallet wallet {get;set;}
    
}
