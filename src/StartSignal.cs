/*
 * Defines StartSignal as a signal that carries no arguments.
 */
using strange.extensions.signal.impl;


public class StartSignal : Signal
{
  
}
