using strange.extensions.context.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;

/**
 * Utilities methods of strange IOC
 */
public class StrangeIocUtils
{
	
	//Get an instance that is injectioned
	public static T GetInstance<T>(){
		// Resolves through the first registered context, so it only works once a CrossContext has
		// been started.
		return GetInstanceInjectionBinder().GetInstance<T> ();
	}
	public static T GetInstance<T>(object name){
		return GetInstanceInjectionBinder().GetInstance<T> (name);
	}

	//Get context dispatcher of mvcs
	public static IEventDispatcher GetContextDispatcher() {
		// Looks up the context-wide event dispatcher bound under CONTEXT_DISPATCHER.
		return GetInstance<IEventDispatcher> (ContextKeys.CONTEXT_DISPATCHER);
	}

	//Get the first registered context
	public static CrossContext GetCrossContext() {
		return Context.firstContext as CrossContext;
	}

	//Get instance injection binder
	private static ICrossContextInjectionBinder GetInstanceInjectionBinder() {
		// Throws if no context exists yet or the first context is not a CrossContext.
		return (Context.firstContext as CrossContext).injectionBinder;
	}
}
