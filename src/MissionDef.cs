/*
 * Holds one mission's ball range, start balls and size ratios, and maps a ball id to a size ratio
 * by its offset from LowBallId.
 */
using System.Collections.Generic;
using System.Text;
using System;

/// <summary>
///  关卡
/// </summary>
public class MissionDef : BasedDef
{
    private float[] _sizeRatiosAsc;

    public int GoalBallId { get; set; }

    public int LowBallId { get; set; }

    /// <summary>
    /// Always equal to GoalBallId; it has no value of its own.
    /// </summary>
    public int HighBallId {
        get {
            return GoalBallId;
        }
    }

    public List<MissionStartBall> StartBalls;

    /// <summary>
    ///  由小到大的比例值
    /// </summary>
    /// <value>The size ratios asc.</value>
    public float[] SizeRatiosAsc
    {
        get { return _sizeRatiosAsc; }
        set { _sizeRatiosAsc = value; }
    }

    /// <returns>The ball size ratio.</returns>
    /// <param name="ballId">Ball identifier.</param>
    public float GetBallSizeRatio(int ballId)
    {
        // Offset from LowBallId, clamped to the array bounds; e.g. with LowBallId 3 and six
        // ratios, ball 1 and ball 3 use index 0 and ball 12 uses index 5. Without ratios the
        // result is 1.0.
        int index = ballId - LowBallId;
        float result = 1.0f;
        if (index < 0)
            index = 0;
        if (_sizeRatiosAsc != null && _sizeRatiosAsc.Length > 0) {
            if (index > _sizeRatiosAsc.Length - 1)
                index = _sizeRatiosAsc.Length - 1;
            result = _sizeRatiosAsc[index];
        }

        return result;
    }

    public int GetMaxCreatBall()
    {
        // Returns 0 when StartBalls is empty.
        int max = 0;
        foreach (MissionStartBall ball in StartBalls) {
            max = Math.Max(max, ball.BallId);
        }
        return max;
    }

    public int GetMinCreatBall()
    {
        // Returns int.MaxValue when StartBalls is empty.
        int min = int.MaxValue;
        foreach (MissionStartBall ball in StartBalls) {
            min = Math.Min(min, ball.BallId);
        }
        return min;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("MissionDef {");
        sb.Append(string.Format("[MissionDef Id={0, 3}, GoalBallId={1, 3}, HighBallId={2, 3}]", Id, GoalBallId, HighBallId));
        sb.Append(CollectionUtils.ToString(StartBalls, ","));
        sb.Append("}");
        return sb.ToString();
    }
}
