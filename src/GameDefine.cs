public class GameDefine
{
    /// <summary>
    /// Metadata flags store no as 0 and yes as 1.
    /// </summary>
    public enum YesOrNo
    {
        no = 0,
        yes = 1
    }
}
