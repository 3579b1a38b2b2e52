/// <summary>
/// 提现历史记录
/// </summary>
public class CsWithdrawalOrdersHistory : BasedProtoMsg
{
	/// <summary>
	/// 访问令牌
	/// </summary>
	public string accessToken {get;set;}
	
}
