/*
 * Turns its GameObject into a clickable choice item. Start adds a Button at runtime. A click shows
 * the item's background and choice image, recolours its label using the CashUIView under the
 * CanvasUI-tagged object, then passes this item's id to that view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashItem : MonoBehaviour
{
	public int id;

	void Start()
	{
		GameObject itemBtn = this.gameObject;
		Button button = itemBtn.AddComponent<Button>();

        button.onClick.AddListener(OnClick);
    }

    // Update is called once per frame
    void Update()
	{

	}

	private void OnClick(){
		this.gameObject.transform.Find("Bg").gameObject.SetActive(true);
		// The colour comes from the CashUIView, which is looked up again by tag and child name on
		// every click.
		this.gameObject.transform.Find("CashLevelText").GetComponent<Text>().color = GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("CashUI").GetComponent<CashUIView>().choiceTextColor;
		this.gameObject.transform.Find("ChoiceImg").gameObject.SetActive(true);
		GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("CashUI").GetComponent<CashUIView>().ResetChoiceItem(id);

    }
}
