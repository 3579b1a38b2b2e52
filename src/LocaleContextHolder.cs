/// <summary>
/// Keeps one process-wide current locale in static state. SetLocale replaces the context object,
/// and GetLocale returns that context's locale or falls back to defaultLocale. Every reader shares
/// this state, so a change affects all later lookups.
/// </summary>
public class LocaleContextHolder
{
    private static SimpleLocaleContext localeContext;
    private static string defaultLocale = Locale.SIMPLIFIED_CHINESE;

    public static void setDefaultLocale(string locale)
    {
        defaultLocale = locale;
    }

    public static string GetLocale() {
        SimpleLocaleContext context = localeContext;
        if (context != null && StringUtils.HasText(context.Locale)) {
            return context.Locale;
        }
        return defaultLocale;
    }

    public static void SetLocale(string locale)
    {
        // Text that StringUtils.HasText rejects leaves the previous context in place, so the
        // locale cannot be cleared here.
        if (StringUtils.HasText(locale)) {
            localeContext = new SimpleLocaleContext(locale);
        }
    }

    private class SimpleLocaleContext {
        private string _locale;

        public string Locale {
            get {
                return _locale;
            }
        }

        public SimpleLocaleContext(string locale) {
            this._locale = locale;
        }
    }
}
