/*
 * Object name constants for the ball meshes and the ball line.
 */
using UnityEngine;

public class FindName : MonoBehaviour
{
    public const string GameBallsMesh = "Ball_Gem_0";
    public const string TargetBallsMesh = "Ball_CorrectUvs_0";
    public const string BallLine = "BallLine";
}
