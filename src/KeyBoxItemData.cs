/*
 * Drives one box cell in the key-box grid. On start it finds the mediator under the object tagged
 * "CanvasUI", makes sure the "Bg" child has a Button wired to OnClick, and matches the button's
 * enabled flag to the model entry at index id. A click, when keys remain, counts the boxes already
 * opened and picks the first reward rule whose count range covers the next open. It then rolls
 * 0–99 against the rule's weights and asks the mediator to grant that reward. The mediator writes
 * the result into the model entry at id, and half a second later ShowReward reads the icon and
 * count back from that entry.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KeyBoxItem
{
    /// <summary>
    /// 0 means the box is still closed and 1 means it has been opened; CheckBtnEnable and the
    /// view's refresh branch on these two values.
    /// </summary>
    public int state;

    public string iconName = "";
    public string iconPath = "";
    public int num = 5;
}

public class KeyBoxItemData : MonoBehaviour
{
    /// <summary>
    /// Set by the view when it creates the cells (0–8); it is both the index into the model's box
    /// list and this cell's child index in the content.
    /// </summary>
    public int id;
    private KeyBoxUIMediator keyBoxUIMediator;

    GameObject boxCon;
    GameObject rewardCon;
    void Start()
    {
        keyBoxUIMediator = GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("KeyBoxUI").gameObject.GetComponent<KeyBoxUIMediator>();
        // CheckBtnEnable can run from the view's refresh before Start, and it may already have
        // added the Button, so a second Button and listener are only added when none exists.
        if (!gameObject.transform.Find("Bg").gameObject.GetComponent<Button>())
        {
            gameObject.transform.Find("Bg").gameObject.AddComponent<Button>().onClick.AddListener(OnClick);
        }
        CheckBtnEnable();

        boxCon = gameObject.transform.Find("Bg").Find("Box").gameObject;
        rewardCon = gameObject.transform.Find("Bg").Find("ShowReward").gameObject;
    }

    void OnClick()
    {
        if (boxCon && GetKeyBoxUIMediator().model.GetKeyBoxKeyNum() > 0)
        {
            // The button is disabled at once so that clicks during the open animation cannot spend
            // another key on the same box.
            gameObject.transform.Find("Bg").gameObject.GetComponent<Button>().enabled = false;

            int openCount = 0;
            for (int i = 0; i < GetKeyBoxUIMediator().model.GetKeyBoxList().Count; i++)
            {
                if (GetKeyBoxUIMediator().model.GetKeyBoxList()[i].state == 1)
                    openCount++;
            }
            // The count includes the box being opened: with 3 boxes already opened, openCount is 4
            // and the first rule whose minCount–maxCount range holds 4 is used.
            openCount++;

            var rules = GameDefManager.INSTANCE.GetKeyBoxDefs();

            // If no rule's range matches, the fresh KeyBoxDef's own values drive the roll.
            KeyBoxDef rule = new KeyBoxDef();
            foreach(var def in rules)
            {
                if(openCount >= def.minCount && openCount <= def.maxCount)
                {
                    rule = def;
                    break;
                }
            }

            // The integer overload excludes its maximum, so randV is 0–99; with weight1 50 and
            // weight2 30, 0–49 gives reward 1, 50–79 gives reward 2 and 80–99 gives reward 3.
            int randV = UnityEngine.Random.Range(0, 100);

            if (randV < rule.weight1)
            {
                GetKeyBoxUIMediator().GetReward(id, rule.type1, rule.number1);
            }
            else if (randV >= rule.weight1 && randV < rule.weight1 + rule.weight2)
            {
                GetKeyBoxUIMediator().GetReward(id, rule.type2, rule.number2);
            }
            else
            {
                GetKeyBoxUIMediator().GetReward(id, rule.type3, rule.number3);
            }

            boxCon.transform.Find("Muxiang_moxing").gameObject.GetComponent<Animation>().Play();

            // The delay lets the box animation play before the cell swaps to the reward display.
            Invoke("ShowReward", 0.5f);
        }
    }

    /// <summary>
    /// Enables the click only for a closed box (state 0) and disables it for an opened one; any
    /// other state leaves the button as it is.
    /// </summary>
    public void CheckBtnEnable()
    {
        if (!gameObject.transform.Find("Bg").gameObject.GetComponent<Button>())
        {
            gameObject.transform.Find("Bg").gameObject.AddComponent<Button>().onClick.AddListener(OnClick);
        }
        if (GetKeyBoxUIMediator().model.GetKeyBoxList()[id].state == 1)
        {
            gameObject.transform.Find("Bg").gameObject.GetComponent<Button>().enabled = false;
        }
        else if (GetKeyBoxUIMediator().model.GetKeyBoxList()[id].state == 0)
        {
            gameObject.transform.Find("Bg").gameObject.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Resolves the mediator lazily because CheckBtnEnable may be called before Start has assigned
    /// the field.
    /// </summary>
    private KeyBoxUIMediator GetKeyBoxUIMediator()
    {
        if (keyBoxUIMediator == null)
        {
            keyBoxUIMediator = GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("KeyBoxUI").gameObject.GetComponent<KeyBoxUIMediator>();
        }
        return keyBoxUIMediator;
    }

    void ShowReward()
    {
        boxCon.SetActive(false);
        rewardCon.SetActive(true);
        // This reads the entry that GetReward stored at id, so it must run after the reward has
        // been granted.
        rewardCon.transform.Find("Icon").gameObject.GetComponent<Image>().sprite = Util.GetSpritePrefabs(GetKeyBoxUIMediator().model.GetKeyBoxList()[id].iconName
            , GetKeyBoxUIMediator().model.GetKeyBoxList()[id].iconPath);
        rewardCon.transform.Find("Icon").gameObject.GetComponent<Image>().SetNativeSize();
        rewardCon.transform.Find("NumText").gameObject.GetComponent<Text>().text = GetKeyBoxUIMediator().model.GetKeyBoxList()[id].num + "";
    }
}
