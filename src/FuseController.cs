/*
 * Triggers the fuse effect on the assigned ball at startup.
 */
using UnityEngine;

public class FuseController : MonoBehaviour
{
	public GameObject ball;

	private void Start()
	{
		Invoke("Fuse", 0f);
	}

	/// <summary>
	/// Adds FuseEffect when it is missing, then starts it in white with a combo count of 0. It
	/// takes no parameter, as Invoke calls it by name.
	/// </summary>
	private void Fuse()
	{
		Color color = Color.white;
		if (ball.GetComponent<FuseEffect>())
		{
			ball.GetComponent<FuseEffect>().SrartEffect(color);
		}
		else
		{
			ball.AddComponent<FuseEffect>();
			ball.GetComponent<FuseEffect>().SrartEffect(color);
		}
	}
}
