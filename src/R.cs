/// <summary>
/// Holds resource keys as static read-only strings, each equal to its own field name, inside the
/// nested class strings.
/// </summary>
public class R
{
    public static class strings
    {
        public static readonly string common_oxygen = "common_oxygen";
        public static readonly string common_sec_short = "common_sec_short";
        public static readonly string common_collect = "common_collect";
        public static readonly string common_collect_ad = "common_collect_ad";
        public static readonly string common_start = "common_start";
    }
}
