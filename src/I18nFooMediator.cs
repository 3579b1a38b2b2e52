/*
 * Sample mediator for an i18n test view. It clones the view's ExampleText once per test key,
 * stacks the clones upward and binds each one to its key through BindLabelText. It then binds
 * three more view elements to keys and wires the login and red-packet buttons to
 * Ball2kMessageSender requests. OnLocaleChanged extends the base handler with a log line.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class I18nFooMediator : I18nSupportedMediator
{
    [Inject]
    public I18nFooView View { get; set; }

    [Inject]
    public IGameHttpService HttpService { get; set; }

    [Inject]
    public Ball2kMessageSender MessageSender { get; set; }


    public override void OnRegister()
    {
        // Init runs first because the view's widget fields are only filled there.
        View.Init();
        LocaleChangedSupport = true;
        string[] testTexts = {R.strings.common_collect, R.strings.common_collect_ad, R.strings.common_oxygen};

        int moveX = 0;
        int moveY = 0;
        // The template is looked up once; every clone is parented to View.transform next to it.
        Transform tempTextTransfrom = View.transform.Find("ExampleText");
        foreach (string text in testTexts)
        {
            GameObject textGameObject = Instantiate(tempTextTransfrom.gameObject);
            textGameObject.transform.SetParent(View.transform);
            RectTransform rTransform = textGameObject.GetComponent<RectTransform>();
            // moveY is increased before use, so the three clones sit at y=100, 200 and 300 in
            // local space, with x fixed at 0.
            rTransform.localPosition = new Vector3(moveX += 0, moveY += 100, 0.0f);
            rTransform.sizeDelta = new Vector2(100, 50);
            Text mText = textGameObject.GetComponent<Text>();
            BindLabelText(mText, text);
        }

        BindLabelText(View.ExampleText, R.strings.common_oxygen);

        BindLabelText(View.ExampleButton, R.strings.common_sec_short);

        BindLabelText(View.GameObjectText2, R.strings.common_start);

        View.LoginButton.onClick.AddListener(OnLoginButtonClick);
        View.RedPacketButton.onClick.AddListener(OnRedPacketButton);
    }

    void OnRedPacketButton()
    {
        MessageSender.CsRedPacketGetWallet();
    }

    void OnLoginButtonClick()
    {
        // Sends a social sign-in with fixed literal arguments.
        MessageSender.CsAccountSignInSocial("1", "test002");
    }

    override protected void OnLocaleChanged(string locale)
    {
        // The base handler runs before this mediator's own work.
        base.OnLocaleChanged(locale);
        Debug.Log("I18nFooMediator.OnLocaleChanged you can do sth.");

        getString(R.strings.common_collect_ad);
    }
}
