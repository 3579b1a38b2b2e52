/*
 * Moves an object from a start position to an end position along a randomized eased path, then
 * destroys it. StartMove sets the endpoints and two random control points; Update advances a step
 * counter, and Move blends x and y separately using Util.GetCurveCoefficient.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class curve : MonoBehaviour
{
    private float TimeUp = 0.5f;

    private Vector3 OldPos;
    private Vector3 NewPos;
    private float TimeYet;
    private float Timedis;
    private bool IfMove;

    private float ctrlX;
    private float ctrlY;

    private Vector2 p0 = new Vector2(0f, 0f);
    private Vector2 p1;
    private Vector2 p2;
    private Vector2 p3 = new Vector2(1f, 1f);
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // TimeYet grows by a fixed 0.01 at most once per frame, so the real duration follows frame
        // rate: at 30 fps a TimeUp of 0.5 takes 50 frames, about 1.7 s.
        if (Time.time - Timedis >= 0.01f)
        {
            TimeYet += 0.01f;
            if(TimeYet > TimeUp)
            {
                TimeYet = TimeUp;
                // Destroy takes effect at the end of the frame, so Move below still runs once with
                // TimeYet clamped to TimeUp.
                StopMove();
            }
            Move();
            Timedis = Time.time;
        }
    }

    private void Move()
    {
        if (IfMove == true)
        {
            // Fraction of the path from 0 to 1; z is left unchanged.
            float newX = TimeYet / TimeUp;
            Vector3 PosNow = gameObject.transform.position;

            PosNow.x = OldPos.x + (NewPos.x - OldPos.x) * Util.GetCurveCoefficient(p0, p1, p2, p3, newX).x;
            PosNow.y = OldPos.y + (NewPos.y - OldPos.y) * Util.GetCurveCoefficient(p0, p1, p2, p3, newX).y;

            gameObject.transform.position = PosNow;
        }
    }

    public void StartMove(Vector3 oldpos, Vector3 newpos, bool isFenSan = false,float timeup = 0.5f)
    {
        TimeUp = timeup;
        OldPos = oldpos;
        NewPos = newpos;

        float fs_x1 = 0;
        float fs_y1 = 0;
        float fs_x2 = 100;
        float fs_y2 = 100;
        // Control points normally lie in 0..1 on both axes; isFenSan spreads x to -3.5..3.5 and y
        // to -1..1 for a wider path.
        if (isFenSan)
        {
            fs_x1 = -350;
            fs_y1 = -100;
            fs_x2 = 350;
            fs_y2 = 100;
        }

        p1.x = UnityEngine.Random.Range(fs_x1,fs_x2) / 100;
        p1.y = UnityEngine.Random.Range(fs_y1, fs_y2) / 100;
        p2.x = UnityEngine.Random.Range(fs_x1, fs_x2) / 100;
        p2.y = UnityEngine.Random.Range(fs_y1, fs_y2) / 100;

        ctrlX = UnityEngine.Random.Range(0, Screen.width);
        ctrlY = UnityEngine.Random.Range(0, Screen.height);

        IfMove = true;
    }

    public void StopMove()
    {
        Destroy(gameObject);
    }
}
