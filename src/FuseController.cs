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
	/// Adds FuseEffect when it is missing, then starts it with a combo count of 0.
	/// </summary>
	private void Fuse(Color color)
	{
		if ((bool)ball.GetComponent<FuseEffect>())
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
