/// <summary>
/// 用户请求当前可用红包.
/// request: type=11402,  {"type": 11402}
/// response: type=11402 没有红包, {"type": 11402, "stateCode", 0}
/// response: type=11402 有红包, {"type": 11402, "stateCode", "data" : {"redPacketToken": SoNumberStr]}}
/// checker请检查当前事件是否重复出现
/// </summary>
public class CsRedPacketGetRedPacketState : BasedProtoMsg
{
	/// <summary>
	/// 红包类型, 
  /// RedPacketTypeRemoveBrickOnBatterNum(1, "连续炸砖方式开红包"), 
  /// RedPacketTypeRemoveBrickStayTime(2, "连续驻留方式开红包")
	/// </summary>
	public int redPacketType {get;set;}
	/// <summary>
	/// 红包参数
	/// </summary>
	public int redPacketParam {get;set;}
	
}
