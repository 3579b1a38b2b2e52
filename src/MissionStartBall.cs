/// <summary>
/// A ball id a mission can start with plus its weight; RandomMissionStartBall feeds both into its
/// per-mission picker.
/// </summary>
public class MissionStartBall
{
    public MissionStartBall(int ballId, int weight)
    {
        BallId = ballId;
        Weight = weight;
    }

    private int _ballId;
    private int _weight;

    public int BallId
    {
        get { return _ballId; }
        set { _ballId = value; }
    }

    public int Weight
    {
        get { return _weight; }
        set { _weight = value; }
    }

    public override string ToString()
    {
        return string.Format("[StartBall BallId={0}, Weight={1}]", BallId, Weight);
    }
}
