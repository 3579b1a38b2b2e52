/// <summary>
/// Sign-in request body, sent without an access token.
/// </summary>
public class CsAccountSignInSocial : BasedProtoMsg
{
    /// <summary>
    /// providerId类型, 10-快手; 20-安卓游客账户; 21-苹果游客账户
    /// </summary>
    public string providerId {get;set;}
    /// <summary>
    /// providerId类型=20或21, 此字段id为设备id. providerId类型 = 10, 此字段为三方openId
    /// </summary>
    public string providerUserId {get;set;}
    
}
