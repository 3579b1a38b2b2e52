/*
 * Drives one shop cell that shows either a ball skin or a background skin, and ball data wins
 * whenever both are set. RestState refreshes the icon, the lock overlay and the selection border
 * from the data and from the ShopUIMediator's current skin IDs. A click on a skin that is unlocked
 * and not yet chosen hands this cell to the mediator's choice methods. SetBallData or SetBgData
 * must be called first, or RestState and clicks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
	/// <summary>
	/// Scale of the selection border when it is shown; a scale of zero hides it.
	/// </summary>
	private float borderScale = 1f;

	public BuyBgSkinData bgdata;

	public BuyBallSkinData ballData;

	private void Start()
	{
		// Clicks reach Onclick through a Button that is added here at runtime.
		base.gameObject.AddComponent<Button>().onClick.AddListener(Onclick);
	}

	public void SetBallData(BuyBallSkinData data)
	{
		ballData = data;
	}

	public void SetBgData(BuyBgSkinData data)
	{
		bgdata = data;
	}

	public void RestState()
	{
		if (ballData != null)
		{
			if (ballData.ifUnlock)
			{
				string path = "Sprite/Sprite/" + ballData.SkinDef.ShowImage;
				base.gameObject.transform.Find("ShopSkinItemIcon").GetComponent<Image>().sprite = Util.GetSpritePrefabs(ballData.SkinDef.ShowImage, path);
				base.gameObject.transform.Find("ShopSkinItemLock").gameObject.SetActive(false);
				base.gameObject.transform.Find("ShopSkinItemIcon").gameObject.SetActive(true);
				// The border shows only on the unlocked skin whose ID matches the mediator's
				// current ball skin ID, and locked skins always hide it.
				if (ballData.ID == GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>().curBallSkinID)
				{
					base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = new Vector3(borderScale, borderScale, borderScale);
				}
				else
				{
					base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = Vector3.zero;
				}
			}
			else
			{
				base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = Vector3.zero;
			}
		}
		else
		{
			// With no data of either kind, nothing is changed.
			if (bgdata == null)
			{
				return;
			}
			if (bgdata.ifUnlock)
			{
				string path = "MyImg/UI/ShopUI/ShopShowBg/" + bgdata.SkinDef.Image;
				base.gameObject.transform.Find("ShopSkinItemShowBg").Find("ShowBackground").GetComponent<Image>()
					.sprite = Util.GetSpritePrefabs(bgdata.SkinDef.Image, path);
				base.gameObject.transform.Find("ShopSkinItemLock").gameObject.SetActive(false);
				base.gameObject.transform.Find("ShopSkinItemShowBg").gameObject.SetActive(true);
				base.gameObject.transform.Find("ShopSkinItemBg2").gameObject.SetActive(false);
				// Hides the cell's own frame Image while its ShowBackground child shows the skin.
				base.gameObject.transform.Find("ShopSkinItemShowBg").GetComponent<Image>().enabled = false;
				if (bgdata.ID == GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>().curBgSkinID)
				{
					base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = new Vector3(borderScale, borderScale, borderScale);
				}
				else
				{
					base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = Vector3.zero;
				}
			}
			else
			{
				base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = Vector3.zero;
			}
		}
	}

	private void Onclick()
	{
		Debug.Log("点击测试");
		if (ballData != null)
		{
			// Picking the skin that is already selected, or a locked one, does nothing.
			if (ballData.ifUnlock && ballData.ID != GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>().curBallSkinID)
			{
				Debug.Log("选择的新的_球_皮肤ID" + ballData.ID);
				GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>()
					.ChoiceNewBallSkin(base.gameObject, true);
			}
		}
		else if (bgdata != null && bgdata.ifUnlock && bgdata.ID != GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>().curBgSkinID)
		{
			Debug.Log("选择的新的_背景_皮肤ID" + bgdata.ID);
			GameObject.FindGameObjectWithTag("CanvasUI").transform.Find("ShopUI").GetComponent<ShopUIMediator>()
				.ChoiceNewBgSkin(base.gameObject, true);
		}
	}

	public bool GetLockInfo()
	{
		if (ballData != null)
		{
			return ballData.ifUnlock;
		}
		if (bgdata != null)
		{
			return bgdata.ifUnlock;
		}
		return false;
	}

	public void SetLockInfo(bool isLock)
	{
		if (ballData != null)
		{
			ballData.ifUnlock = isLock;
		}
		else if (bgdata != null)
		{
			bgdata.ifUnlock = isLock;
		}
	}

	public int GetInfoID()
	{
		if (ballData != null)
		{
			return ballData.ID;
		}
		if (bgdata != null)
		{
			return bgdata.ID;
		}
		// Falls back to 1001 when the cell has no data.
		return 1001;
	}

	public void ChangeBorder(bool isBold)
	{
		// When bold, the border is shown at borderScale; otherwise a scale of 0 hides it.
		float scale = isBold ? borderScale : 0f;
		base.gameObject.transform.Find("ShopSkinItemBg1").transform.localScale = new Vector3(scale, scale, scale);
	}

	public string GetShowImg()
	{
		if (ballData != null)
		{
			return ballData.SkinDef.Image;
		}
		if (bgdata != null)
		{
			return bgdata.SkinDef.Image;
		}
		return "";
	}
}
