/// <summary>
/// 客户端请求打开红包
/// </summary>
public class CsRedPacket_openRedPacket : BasedProtoMsg
{
	/// <summary>
	/// ScRedPacketGetToken.data.redPacketToken
	/// </summary>
	public string redPacketToken {get;set;}

  /// <summary>
  /// 0 opens the packet; the sender passes isGiveUp through unchanged.
  /// </summary>
  public int giveUpFlag { get; set; }
	
}
