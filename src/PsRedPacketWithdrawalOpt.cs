/// <summary>
/// 用户首次提现时的选项提示, 最多3条
/// </summary>
public class PsRedPacketWithdrawalOpt : BasedProtoMsg
{
    /// <summary>
    /// 提示金额
    /// </summary>
    public double amount {get;set;}
    /// <summary>
    /// The meaning of type values is not defined by the client code.
    /// </summary>
    public int type {get;set;}
    
}
