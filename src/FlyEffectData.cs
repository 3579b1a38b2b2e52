/*
 * Settings for one fly effect: a count, a start position and its kind, a y value and a scale.
 * SetImg adds an image name and load path after construction; until then both stay empty.
 */
using UnityEngine;


public class FlyEffectData
{
    public int Num;
    public string StartPosType = "coin";
    public float PosY = 100;
    public Vector3 StartPos;
    public string LoadImgName = "";
    public string LoadPath = "";
    public float Scale = 1;

    public FlyEffectData(int num, Vector3 startPos, string startPosType = "coin", float posY = 100, float scale = 1)
    {
        this.Num = num;
        this.StartPosType = startPosType;
        this.PosY = posY;
        this.StartPos = startPos;
        this.Scale = scale;
    }

    public void SetImg(string imgName, string loadPath)
    {
        this.LoadImgName = imgName;
        this.LoadPath = loadPath;
    }
}
