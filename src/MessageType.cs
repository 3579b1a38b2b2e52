/// <summary>
/// Static string names for message kinds. The first four are plain static fields, so they can be
/// reassigned at run time, while the readonly ones from account_sign_in_social onward each hold
/// exactly their own field name.
/// </summary>
public class MessageType
{

    public MessageType()
    {
    }


    /// <summary>
    /// Holds exactly its own field name as its value.
    /// </summary>
    static public string SartGame = "SartGame";


    static public string Message2 = "bbbb";


    static public string Message3 = "cccc";

    static public string Message4 = "dddd";

    /// <summary>
    /// Readonly, so these values are fixed once the class is initialized.
    /// </summary>
    public static readonly string account_sign_in_social = "account_sign_in_social";
    public static readonly string system_keep_alive = "system_keep_alive";
    public static readonly string system_error = "system_error";
    public static readonly string system_client_report = "system_client_report";
    //redPacket
    public static readonly string redPacket_getWallet = "redPacket_getWallet";
    public static readonly string redPacket_getRedPacketState = "redPacket_getRedPacketState";
    public static readonly string redPacket_openRedPacket = "redPacket_openRedPacket";
    public static readonly string redPacket_withdraw = "redPacket_withdraw";
    public static readonly string redPacket_getWithdrawalOrders = "redPacket_getWithdrawalOrders";

    public static readonly string system_getGameOptionValue = "system_getGameOptionValue";
}
