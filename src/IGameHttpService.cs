/// <summary>
/// Declares one call, SendMessage, which takes a message of any type and returns nothing.
/// </summary>
public interface IGameHttpService
{
    void SendMessage(object message);
}
