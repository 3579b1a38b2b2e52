/*
 * Unity entry point that creates the SignalsContext bound to this view on Awake.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace strange.examples.signals
{
	public class SignalsRoot : ContextView
	{
		void Awake ()
		{
			context = new SignalsContext(this);            
		}
	}
}
