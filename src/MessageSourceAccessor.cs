/// <summary>
/// Wraps a StaticMessageSource with a locale choice. A locale fixed in the constructor always wins;
/// a null one makes each GetMessage call read LocaleContextHolder's current locale.
/// </summary>
public class MessageSourceAccessor
{
    private StaticMessageSource _messageSource;
    private string _defaultLocale;

    public MessageSourceAccessor(StaticMessageSource messageSource, string defaultLocale = null)
    {
        _messageSource = messageSource;
        _defaultLocale = defaultLocale;
    }

    public string GetMessage(string code, params object[] args)
    {
        string locale = _defaultLocale;
        if (locale == null) {
            locale = LocaleContextHolder.GetLocale();
        }
        return _messageSource.GetMessage(code, args, locale);
    }
}
