using System.Collections.Generic;

/// <summary>
/// 用户红包钱包
/// </summary>
public class PsRedPacketWallet : BasedProtoMsg
{
    /// <summary>
    /// 钱包余额
    /// </summary>
    public double balance {get;set;}
    /// <summary>
    /// 标记是否有提现记录, 1-有提现记录; 0-无提现记录. 第一次提现时和之后就都是1
    /// </summary>
    public int withdrawalRecordFlag {get;set;}
    /// <summary>
    /// Has no comment of its own; the UI reads it with the other withdrawal limits.
    /// </summary>
    public double minWithdrawalAmount {get;set;}
    /// <summary>
    /// 非第一次提现时需用户输入金额
    /// </summary>
    public double moreXWithdrawalAmount {get;set;}
    /// <summary>
    /// 用户首次提现时的选项提示, 最多3条
    /// </summary>
    public List<PsRedPacketWithdrawalOpt> withdrawalOpts {get;set;}
    
}
