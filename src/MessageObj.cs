/// <summary>
/// 服务器端消息结构
/// </summary>
public class MessageObj
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 消息内容
    /// </summary>
    public object data { get; set; }

}
