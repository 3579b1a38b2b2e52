/*
 * Test context that keeps every binding of SignalsContext, then adds the
 * I18nFooView-to-I18nFooMediator mapping and binds GSLogReportTests as a singleton again.
 * postBindings only defers to the base, so the GM manager and log reporter still start.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

public class TestContext : SignalsContext
{
    public TestContext(MonoBehaviour view) : base(view)
    {
        
    }
    
    public TestContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
    {
        
    }
    
    override protected void mapBindings()
    {
        base.mapBindings();
        mediationBinder.Bind<I18nFooView>().To<I18nFooMediator>();
        injectionBinder.Bind<GSLogReportTests>().ToSingleton();
    }
    
    override protected void postBindings()
    {
        base.postBindings();
    }
}
