/// <summary>
/// 客户端消息
/// </summary>
public class CsRedPacketWithdraw : BasedProtoMsg
{
    /// <summary>
    /// 提现金额
    /// </summary>
    public double amount {get;set;}
    /// <summary>
    /// 支付宝账户
    /// </summary>
    public string alipayAccount {get;set;}
    /// <summary>
    /// 真实姓名, 与支付宝账户一致
    /// </summary>
    public string realName {get;set;}
    /// <summary>
    /// 手机号码
    /// </summary>
    public string mobilePhone {get;set;}
    
}
