/*
 * Keeps one lazily created shared object carrying strange signals for score changes, web service
 * messages in both directions, UI commands and data notices, plus one display flag.
 */
using strange.extensions.signal.impl;


public class GameSignalManager : Signal<GameSignalManager>
{
    /// <summary>
    /// Public and writable, so any code can replace the object that getInstance returns.
    /// </summary>
    public static GameSignalManager instance;
    public static GameSignalManager getInstance()
    {
        if (instance == null)
        {
            instance = new GameSignalManager();
        }
        return instance;
    }
    public readonly Signal<string> scoreChangedSignal = new Signal<string>();

    public readonly Signal<MessageData> CG_WebServiceSignal = new Signal<MessageData>();


    public readonly Signal<MessageData> GC_WebServiceSignal = new Signal<MessageData>();

    public readonly Signal<UICommandData> UI_Signal = new Signal<UICommandData>();


    public readonly Signal<string> Data_Singnal = new Signal<string>();

    public bool isIosShowRedGift = false;
}
