// 客户端报告服务器
public class CsSystemClientReport : BasedProtoMsg
{
    /// <summary>
    /// SendSystemClientReport fills all six, passing each argument through NullSafeToString.
    /// </summary>
    public string key { get; set; }
    public string value { get; set; }
    public string value2 { get; set; }
    public string value3 { get; set; }
    public string value4 { get; set; }
    public string value5 { get; set; }
    
}
