/*
 * Declares a service whose one method, Request, takes a MessageData and returns nothing.
 */
namespace strange.examples.signals
{
    public interface IService
    {
        void Request(MessageData messageData);
    }
}
