/// <summary>
/// 服务器端返回的反馈, unknown key will also return some value for checking 
/// </summary>
public class ScSystemClientReport : BasedProtoMsg
{
    /// <summary>
    /// 键
    /// </summary>
    public string key {get;set;}
    /// <summary>
    /// 值
    /// </summary>
    public string value {get;set;}
    /// <summary>
    /// 值2
    /// </summary>
    public string value2 {get;set;}
    /// <summary>
    /// 预留值3
    /// </summary>
    public string value3 {get;set;}
    /// <summary>
    /// 预留值4
    /// </summary>
    public string value4 {get;set;}
    
    /// <summary>
    /// 预留值5
    /// </summary>
    public string value5 {get;set;}
    
}
