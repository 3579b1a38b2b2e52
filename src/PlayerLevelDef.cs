/// <summary>
///  玩家等级
/// </summary>
public class PlayerLevelDef : BasedDef
{
    public long LevelUpExp {
        get;
        set;
    }
}
