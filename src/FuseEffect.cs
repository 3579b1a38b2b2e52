/*
 * Plays a burst on one ball: a particle effect placed over its Ball_Gem_0 child, a tinted
 * background image that animates under the ball, and a looping spin of the gem, all faster as the
 * combo count rises. The particle and background objects are created on first use and kept in
 * fields, so later calls only reposition and replay them. SrartEffect runs the full sequence and
 * calls StartOnlyRotate, while StartOnlySnow plays only the particles and then destroys the gem.
 */
using UnityEngine;

public class FuseEffect : MonoBehaviour
{
	/// <summary>
	/// Particle object made from the SnowBomb prefab and parented to this ball; it stays null until
	/// the first effect.
	/// </summary>
	private GameObject snowEffect;

	private GameObject ballBg;

	private Animation m_ani;

	public void SrartEffect(Color color, int batterNum = 0)
	{
		if (snowEffect == null)
		{
			InitSnow();
		}
		if (ballBg == null)
		{
			InitBallBg();
		}
		ResetSnowPos();
		// The combo multiplier is 1 for batterNum 0 or less, then 1.1, 1.2 and 1.3, and is capped
		// at 1.4 from 4 up; for batterNum 2 it is 1.2, giving a lifetime of 0.5/1.2 ≈ 0.42 and a
		// start speed of 10.66×1.2 ≈ 12.79.
		float comboFactor = 1f;
		if (batterNum > 3)
		{
			comboFactor = 1.4f;
		}
		else if (batterNum > 2)
		{
			comboFactor = 1.3f;
		}
		else if (batterNum > 1)
		{
			comboFactor = 1.2f;
		}
		else if (batterNum > 0)
		{
			comboFactor = 1.1f;
		}
		snowEffect.GetComponent<ParticleSystem>().startLifetime = 0.5f / comboFactor;
		snowEffect.GetComponent<ParticleSystem>().startSpeed = 10.66f * comboFactor;
		snowEffect.GetComponent<ParticleSystem>().Play();
		ResetBallBgPos();
		m_ani = ballBg.GetComponent<Animation>();
		foreach (AnimationState item in m_ani)
		{
			float speed = 1f;
			item.speed = speed;
			if (batterNum > 3)
			{
				item.speed = speed * 1.4f;
			}
			else if (batterNum > 2)
			{
				item.speed = speed * 1.3f;
			}
			else if (batterNum > 1)
			{
				item.speed = speed * 1.2f;
			}
			else if (batterNum > 0)
			{
				item.speed = speed * 1.1f;
			}
		}
		ballBg.GetComponent<Animation>().Play();
		ballBg.GetComponent<UnityEngine.UI.Image>().color = color;
		StartOnlyRotate(batterNum);
		Water();
		Invoke("Water", 0.2f);
		AudioManager.Instance.PlayEffectSound(AudioManager.Instance.FuseClip);
	}

	private void Water()
	{
	}

	private void InitSnow()
	{
		snowEffect = Util.GetObjPrefabs("SnowBomb", "Effect/SnowBomb");
		snowEffect = Instantiate(snowEffect);
		snowEffect.name = "SnowBomb";
		snowEffect.transform.SetParent(base.gameObject.transform);
		snowEffect.transform.localPosition = base.gameObject.transform.Find("Ball_Gem_0").localPosition;
	}

	private void ResetSnowPos()
	{
		snowEffect.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		snowEffect.transform.localPosition = base.gameObject.transform.Find("Ball_Gem_0").localPosition;
	}

	private void InitBallBg()
	{
		ballBg = Util.GetObjPrefabs("BallBg", "Effect/BallBg");
		ballBg = Instantiate(ballBg);
		ballBg.name = "BallBg";
		ballBg.transform.SetParent(GameObject.FindGameObjectWithTag("CanvasBg").transform);
		ballBg.transform.localPosition = new Vector3(base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y, 0f);
		ballBg.transform.localScale = Vector3.one;
	}

	private void ResetBallBgPos()
	{
		// The position is the ball's position plus the gem's offset scaled by the ball's scale, so
		// a ball at (100, 50) with scale 2 and gem offset (5, -3) gives (110, 44), with z set to
		// 0.
		float x = base.gameObject.transform.localPosition.x + base.gameObject.transform.Find("Ball_Gem_0").localPosition.x * base.gameObject.transform.localScale.x;
		float y = base.gameObject.transform.localPosition.y + base.gameObject.transform.Find("Ball_Gem_0").localPosition.y * base.gameObject.transform.localScale.y;
		ballBg.transform.localPosition = new Vector3(x, y, 0f);
	}

	public void StartOnlySnow()
	{
		if (snowEffect == null)
		{
			InitSnow();
		}
		snowEffect.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		ResetSnowPos();
		snowEffect.GetComponent<ParticleSystem>().Play();
		// Once the gem is destroyed, the Ball_Gem_0 lookups in this component's other methods no
		// longer find it.
		Object.Destroy(base.gameObject.transform.Find("Ball_Gem_0").gameObject);
	}

	public void StartOnlyRotate(int batterNum = 0)
	{
		// LightCon is switched on only when the chosen ball skin has IsLightCircle equal to 1 and
		// the child exists but is inactive.
		if (GameDefManager.INSTANCE.GetSkinDefById(StrangeIocUtils.GetInstance<Model>().GetChoiceBallSkin("")).IsLightCircle == (int)GameDefine.YesOrNo.yes && base.gameObject.transform.Find("Ball_Gem_0").Find("LightCon") != null && !base.gameObject.transform.Find("Ball_Gem_0").Find("LightCon").gameObject.activeSelf)
		{
			base.gameObject.transform.Find("Ball_Gem_0").Find("LightCon").gameObject.SetActive(true);
		}
		if (base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip.name != "ball_rotate")
		{
			base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip = base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().GetClip("ball_rotate");
			base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip.wrapMode = WrapMode.Loop;
		}
		// Stopping first makes Play restart the rotate clip from its beginning.
		base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().Stop();
		m_ani = base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>();
		foreach (AnimationState item in m_ani)
		{
			float speed = 1f;
			item.speed = speed;
			if (batterNum > 3)
			{
				item.speed = speed * 1.4f;
			}
			else if (batterNum > 2)
			{
				item.speed = speed * 1.3f;
			}
			else if (batterNum > 1)
			{
				item.speed = speed * 1.2f;
			}
			else if (batterNum > 0)
			{
				item.speed = speed * 1.1f;
			}
		}
		base.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().Play();
	}
}
