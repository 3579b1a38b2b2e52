/*
 * Keeps the server session going. From 15 seconds after registration and then every 60 seconds,
 * CheckLogin sends a sign-in request while no access token is held, and otherwise a keep-alive
 * carrying the current millisecond timestamp.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

public class SystemUIMediator : EventMediator
{
    [Inject]
    public SystemUIView view { get; set; }
    [Inject]
    public Model model { get; set; }


    [Inject]
    public Ball2kMessageSender MessageSender { get; set; }




    public override void OnRegister()
    {
        InvokeRepeating("CheckLogin", 15, 60);
    }
    public void CheckLogin()
    {
        if(AccessTokenHolder.AccessToken == null || AccessTokenHolder.AccessToken == "")
        {
            MessageSender.CsAccountSignInSocial("1", "test002");
        }
        else
        {
            MessageSender.CsSystem_keep_alive(Util.GetTimeStampMills().ToString(), "100");
            // On iPhone each round also sends a version-control request while the red-gift flag is
            // false.
            if(UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(GameSignalManager.getInstance().isIosShowRedGift ==false)
                {
                    MessageSender.CsSystem_VersionController(UnityEngine.Application.version, "1501");
                }
            }
        }
    }
}
