/// <summary>
/// 服务器端返回, 带token进行二次验证
/// </summary>
public class ScRedPacket_openRedPacket : BasedProtoMsg
{
	/// <summary>
	/// 结果代码
	/// </summary>
	public int resultCode {get;set;}
	/// <summary>
	/// 红包金额
	/// </summary>
	public double redPacketAmount {get;set;}
	/// <summary>
	/// 领取红包后的钱包, 此返回值为调用CsRedPacketGetWallet()请求的等效返回值
	/// </summary>
	public PsRedPacketWallet wallet {get;set;}

    /// <summary>
    /// Echoes the giveUpFlag sent with the open request.
    /// </summary>
    public int giveUpFlag { get; set; }
}
