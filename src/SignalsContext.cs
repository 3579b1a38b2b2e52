/*
 * Sets up the application's Strange IoC context, plus a helper that keeps paired opcode-to-type
 * tables, one for Cs types and one for Sc types. mapBindings registers singletons and values,
 * including the model, properties, definitions, i18n accessor, settings, GM and log classes. It
 * also maps UI views to mediators and event names to commands, and runs network configuration.
 * postBindings then resolves the GM manager and log reporter so both exist from startup.
 */
using System;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

/// <summary>
/// Keeps the two MessageMapping tables in step: each AddMapping call writes the same opCode into
/// both, with the Cs type in one and the Sc type in the other.
/// </summary>
public class TwoWayMessageMapping
    {
        private MessageMapping _csMapping = new MessageMapping();

        private MessageMapping _scMapping = new MessageMapping();

        public void AddMapping(String opCode, Type csMsgType, Type scMsgType)
        {
            _csMapping.AddMapping(opCode, csMsgType);
            _scMapping.AddMapping(opCode, scMsgType);
        }

        public MessageMapping CsMapping
        {
            get { return _csMapping; }
        }

        public MessageMapping ScMapping
        {
            get { return _scMapping; }
        }
    }

public class SignalsContext : MVCSContext
{
    public SignalsContext(MonoBehaviour view) : base(view)
    {
        
    }
    
    public SignalsContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
    {
        
    }
    
    override protected void mapBindings()
    {
        // Called before any binding is made, so the custom LitJson importers are registered before
        // anything below is created.
        LitJsonUtils.RegisterCustomImporter();
        injectionBinder.Bind<Model>().ToSingleton();
        //screen适配
        ScreenManager.Instance.CheckScale();
        
        // Bound as a ready value. The I18nFactoryBean.Create call below reads it back through
        // GetInstance, so this binding has to stay above that call.
        injectionBinder.Bind<GameProperties>().ToValue(GamePropertiesFactoryBean.Create());
        // The shared GameDefManager instance and its GameOptions are bound as values, so every
        // injection hands out these same objects instead of constructing new ones.
        GameDefManager gameDefManager = GameDefManager.INSTANCE;
        injectionBinder.Bind<GameDefManager>().ToValue(gameDefManager);
        injectionBinder.Bind<GameOptions>().ToValue(gameDefManager.GameOptions);
        // Both arguments come back out of the binder, which is why the GameProperties and
        // GameDefManager bindings come first.
        I18nFactoryBean i18nFactoryBean = I18nFactoryBean.Create(injectionBinder.GetInstance<GameProperties>(), injectionBinder.GetInstance<GameDefManager>());
        injectionBinder.Bind<MessageSourceAccessor>().ToValue(i18nFactoryBean.MessageSourceAccessor).ToSingleton();
        
        injectionBinder.Bind<strange.examples.signals.IService>().To<strange.examples.signals.Service>().ToSingleton();
        // Network-related bindings are added by NetworkConfiguration onto this context.
        new NetworkConfiguration().DoContextConfig(this);   
        
        // 首页上的UI
        mediationBinder.Bind<SystemUIView>().To<SystemUIMediator>();
        commandBinder.Bind("Meun_Command").To<MenuCommand>();
        mediationBinder.Bind<MenuView>().To<MenuMediator>();
        commandBinder.Bind("OverUI_Command").To<OverUICommand>();
        mediationBinder.Bind<OverUIView>().To<OverUIMediator>();
        commandBinder.Bind("TopUI_Command").To<TopUICommand>();
        mediationBinder.Bind<TopUIView>().To<TopUIMediator>();

        // 商店UI
        commandBinder.Bind("UIController_Command").To<UICommand>();
        commandBinder.Bind("ShopUI_Command").To<ShopUICommand>();
        mediationBinder.Bind<ShopUIView>().To<ShopUIMediator>();

        // 设置
        injectionBinder.Bind<SettingManager>().ToSingleton();
        commandBinder.Bind("Setting_Command").To<SettingCommand>();

        // 游戏世界UI
        mediationBinder.Bind<GameView>().To<GameMediator>();
        mediationBinder.Bind<TurnUIView>().To<TurnUIMediator>();

        // 启动服务器通讯
        commandBinder.Bind(ContextEvent.START).To<StartCommand>().Once();
        
        // 弹出窗口
        mediationBinder.Bind<RedGiftAdUIView>().To<RedGiftAdUIMediator>();
        mediationBinder.Bind<CashUIView>().To<CashUIMediator>();
        commandBinder.Bind("LevelUpUI_Command").To<LevelUpUICommand>();
        mediationBinder.Bind<LevelUpUIView>().To<LevelUpUIMediator>();
        mediationBinder.Bind<FullLevelMoneyUIView>().To<FullLevelMoneyUIMediator>();
        mediationBinder.Bind<TipsUIView>().To<TipsUIMediator>();
        mediationBinder.Bind<KeyBoxUIView>().To<KeyBoxUIMediator>();
        // The GM classes are singletons, so the manager resolved in postBindings and the command
        // objects it registers are single shared instances.
        injectionBinder.Bind<Ball2kGmManager>().ToSingleton();
        injectionBinder.Bind<Ball2kPlayerGmCommands>().ToSingleton();
        injectionBinder.Bind<Ball2kMetadataGmCommands>().ToSingleton();
        injectionBinder.Bind<GSLogReportTests>().ToSingleton();
        injectionBinder.Bind<GameServerLogReporter>().ToSingleton();
    }

    /// <summary>
    /// After the base work, GetInstance forces creation of the GM manager, whose [PostConstruct]
    /// builds the shell, and of the log reporter. Both would otherwise only be created when first
    /// requested.
    /// </summary>
    protected override void postBindings(){
        base.postBindings();
        // 启动GM
        injectionBinder.GetInstance<Ball2kGmManager>();
        // 启动日志
        injectionBinder.GetInstance<GameServerLogReporter>();
    }
}
