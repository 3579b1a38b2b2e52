/*
 * Holds the i18n test view's widgets. Init fills them by finding children with fixed names, so it
 * has to run before the mediator touches them, and each named child has to exist.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class I18nFooView : View
{
    public Text ExampleText;
    public Button ExampleButton;
    public Button LoginButton;
    public Button RedPacketButton;

    public GameObject GameObjectText2;

    internal void Init()
    {
        this.ExampleText = transform.Find("ExampleText").GetComponent<Text>();
        this.ExampleButton = transform.Find("ExampleButton").GetComponent<Button>();
        this.LoginButton = transform.Find("LoginButton").GetComponent<Button>();
        this.RedPacketButton = transform.Find("RedPacketButton").GetComponent<Button>();
        // This field maps to the child named Text2 and stores its GameObject, not a Text
        // component.
        this.GameObjectText2 = transform.Find("Text2").gameObject;
    }
}
