/*
 * Gives one ball's gem its own material carrying a new texture.
 */
using UnityEngine;

public class ReplaceMesh : MonoBehaviour
{
	public GameObject test1;

	public Texture textture;

	private void Start()
	{
		// The new material reuses only the shader, so this renderer alone gets the texture.
		Material material = new Material(test1.transform.Find("Ball_Gem_0").GetComponent<MeshRenderer>().material.shader);
		material.mainTexture = textture;
		test1.transform.Find("Ball_Gem_0").GetComponent<MeshRenderer>().material = material;
		Debug.Log("测试单独替换某个材质球的材质,不实例化则为全局所有替换");
	}
}
