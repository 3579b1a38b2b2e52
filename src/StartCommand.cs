/*
 * Runs the startup steps once: it saves base info, attaches AudioManager to the context view,
 * fires the UI and setting command events, then sends a social sign-in with fixed arguments.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

public class StartCommand : EventCommand
{
    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject contextView { get; set; }

    /// Model<br/>
    [Inject]
    public Model model { get; set; }

    [Inject]
    public Ball2kMessageSender MessageSender { get; set; }

    public override void Execute()
    {
        Application.ifDisPatchSaveData = true;
        model.SaveBaseInfo();
        //将Service脚本挂在contextView上，就不需要每次print时都得找一遍
        contextView.AddComponent<AudioManager>();

        dispatcher.Dispatch(Application.UIController_Command);
        dispatcher.Dispatch(Application.Setting_Command);

        // Sent last, after both command events are dispatched.
        MessageSender.CsAccountSignInSocial("1", "test002");
    }


}
