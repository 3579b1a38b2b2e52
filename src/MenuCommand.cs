/*
 * Keeps two menu listeners alive: a start-game request becomes the main game start event with its
 * data dropped, and a screen-change request goes to the UI controller.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

/// <summary>
/// MenuCommand
/// </summary>
public class MenuCommand : EventCommand
{
    /// Model
    [Inject]
    public Model model { get; set; }

    /// Create Business Logic & Bind EventListener
    public override void Execute()
    {
        Retain();

        dispatcher.AddListener(Application.Menu_MoveToOtherScreen, Menu_MoveToOtherScreen);
        dispatcher.AddListener(Application.Menu_StartGame, Menu_StartGame);
    }

    void Menu_StartGame(IEvent evt)
    {
        dispatcher.Dispatch(Application.MainGame_GameStart);
    }

    void Menu_MoveToOtherScreen(IEvent evt)
    {
        Debug.Log("进入菜单控制器MenuCommand");
        // The target screen travels in evt.data as given; this command does not check it.
        dispatcher.Dispatch(Application.UIController_ToOtherScreen, evt.data);
    }
}
