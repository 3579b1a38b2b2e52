/// <summary>
/// 提现订单
/// </summary>
public class PsWithdrawalOrder : BasedProtoMsg
{
    /// <summary>
    /// 物理表id
    /// </summary>
    public long id {get;set;}
    /// <summary>
    /// 创建时间, UTC ISO8601
    /// </summary>
    public string createdAt {get;set;}
    /// <summary>
    /// 更新时间, UTC ISO8601
    /// </summary>
    public string updatedAt {get;set;}
    /// <summary>
    /// 数据版本号, 可以用来处理并发更新异常
    /// </summary>
    public double dataVersion {get;set;}
    /// <summary>
    /// 用户id
    /// </summary>
    public int userId {get;set;}
    /// <summary>
    /// 事务状态 (1-TC_PROCESSING|2-TC_SUCCESS|3-TC_FAILED|4-CONFIRMED_SUCCESS|5-CONFIRMED_FAIL|6-REQUEST_SUCCESS|7-REQUEST_FAIL|8-USER_CANCELED)
    /// </summary>
    public int stateCode {get;set;}
    /// <summary>
    /// 提现金额
    /// </summary>
    public string amount {get;set;}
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
