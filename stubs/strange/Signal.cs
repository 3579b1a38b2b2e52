// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): what the game calls. The game
// adds no listener to any signal, so a dispatch reaches no one.
namespace strange.extensions.signal.impl
{
    public class Signal
    {
    }

    public class Signal<T>
    {
        public Signal()
        {
        }

        public void Dispatch(T type1)
        {
        }
    }
}
