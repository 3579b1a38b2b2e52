/*
 * Integer buff codes; Ball picks buffBallSkins at buffType - 1.
 */
using UnityEngine;

public class BuffTypeEnum
{
    public static int noBuff = 0;
    public static int weightBuffType = 1;
    public static int randomBuffType = 2;
}
