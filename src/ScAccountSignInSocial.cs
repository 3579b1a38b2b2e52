/// <summary>
/// userId is an object, so callers must convert it, as the handler does with ConvertTo&lt;long&gt;.
/// </summary>
public class ScAccountSignInSocial : BasedProtoMsg
{
    /// <summary>
    /// 新账户创建并登陆成功且返回基于jwt技术的token数据, 后续以token进行接口验证
    /// </summary>
    public string accessToken {get;set;}
    /// <summary>
    /// 用户id, 需要使用时必须将它转换成字符串对待, 服务器端使用int64类型数据
    /// </summary>
    public object userId {get;set;}
    
}
