/*
 * Builds a message source from the string definitions, adding a simplified Chinese and an English
 * message under each item's code, and exposes it through an accessor. Create sets both
 * dependencies by hand and then calls Initialize. Under injection, PostConstruct calls Initialize
 * after GameProperties and GameDefManager are set, and Initialize reads GameDefManager.
 */
using strange.extensions.context.api;
using strange.extensions.injector.impl;



public class I18nFactoryBean
{

    private StaticMessageSource _messageSource;

    private MessageSourceAccessor _messageSourceAccessor;

    public static I18nFactoryBean Create(GameProperties GameProperties, GameDefManager GameDefManager)
    {
        var i18nFactoryBean = new I18nFactoryBean() { GameProperties = GameProperties, GameDefManager = GameDefManager };
        i18nFactoryBean.Initialize();
        return i18nFactoryBean;
    }

    [Inject]
    public GameProperties GameProperties { get; set; }

    [Inject]
    public GameDefManager GameDefManager { get; set; }



    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public MessageSourceAccessor MessageSourceAccessor { get { return _messageSourceAccessor; } }

    [PostConstruct]
    public void Initialize()
    {
        var StaticMessageSource = new StaticMessageSource();

        foreach (var itemDef in GameDefManager.GetStringItems())
        {
            AddMessageTo(StaticMessageSource, itemDef.code, Locale.SIMPLIFIED_CHINESE, itemDef.zhcnValue);
            AddMessageTo(StaticMessageSource, itemDef.code, Locale.ENGLISH, itemDef.enValue);
        }

        this._messageSource = StaticMessageSource;        
        this._messageSourceAccessor = new MessageSourceAccessor(StaticMessageSource, null);
    }

    private void AddMessageTo(StaticMessageSource source, string code, string locale, string msg)
    {
        // Each locale is checked on its own, so an item with only Chinese text gets a Chinese
        // entry and no English one.
        if (StringUtils.HasText(code) && StringUtils.HasText(msg))
        {
            source.AddMessage(code, locale, msg);
        }
    }

}
