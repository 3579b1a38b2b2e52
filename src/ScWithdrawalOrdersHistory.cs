using System.Collections.Generic;

/// <summary>
/// 提现历史记录
/// </summary>
public class ScWithdrawalOrdersHistory : BasedProtoMsg
{
	/// <summary>
	/// 提现记录, 只返回15条
	/// </summary>
	public List<PsWithdrawalOrder> orders {get;set;}
	
}
