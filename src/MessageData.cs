/// <summary>
/// Pairs a message type string with an optional payload; the one-argument constructor leaves data
/// null.
/// </summary>
public class MessageData
{
    public string messageType = "";

    public object data;

    public MessageData(string type)
    {
        messageType = type;
    }

    public MessageData(string type, object info)
    {
        messageType = type;
        data = info;
    }
}
