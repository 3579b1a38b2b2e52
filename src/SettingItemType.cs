/// <summary>
/// Names the three kinds of setting entry: locale, sound effects and music.
/// </summary>
public enum SettingItemType
{
    SettingLocale,
    SoundEffect,
    SoundMusic
}
