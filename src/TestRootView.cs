using strange.extensions.context.impl;
using UnityEngine;

public class TestRootView : ContextView
{
	//The Awake() method constructs the context and hands it the view that Unity built.
	void Awake()
	{
		// Creating the context in Awake makes it exist before any Start calls that fetch instances
		// from it.
		context = new TestContext(this);
	}
}
