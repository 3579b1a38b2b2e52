/*
 * Simulates a water-ripple screen effect on a grid with one cell per 10×10 screen pixels. A touch
 * writes a negative disc into the height buffer. Each fixed step then spreads the waves between
 * two swapped float buffers, turns the heights into green and alpha bytes of a normal texture and
 * uploads it. OnRenderImage draws each camera frame through RippleMat using that texture. Start
 * must run first, as it sizes the grid and allocates all three buffers to the same length.
 */
using UnityEngine;

public class RippleWater : MonoBehaviour {

    Texture2D normalTex;
    public Material RippleMat;
    public int rippleSize = 100;
    public int rippleWeight = 128;
    Color32[] normalColorBuf;              //法线贴图颜色数组
    /// <summary>
    /// Holds the newest heights: the wave step reads neighbours from here, AddRipplePoint writes
    /// new disturbances into it, and BufToColor converts it to colours.
    /// </summary>
    float[] lateRipplebuf;                 //最近一帧波动数值 
    /// <summary>
    /// Holds the heights from one step earlier; the wave step overwrites it in place and then swaps
    /// it with lateRipplebuf.
    /// </summary>
    float[] currentRipplebuf;              //当前帧波动数值   
    int ScreenWidth;
    int SCreenHeight;

    /// <summary>
    /// 距上次刷新累计的时间
    /// </summary>
    float Times;


    // Use this for initialization
    void Start () {
        // The grid is a tenth of the screen in each direction, e.g. 1080×1920 pixels gives 108×192
        // cells; AddRipplePoint divides click pixels by the same 10.
        ScreenWidth = Screen.width / 10;
        SCreenHeight = Screen.height / 10;
        //初始化法线图
        normalTex = new Texture2D(ScreenWidth, SCreenHeight,TextureFormat.ARGB32,false);
        // The texture is bound to the material once; later updates change its pixels, not the
        // binding.
        RippleMat.SetTexture("_BumpMap", normalTex);
        //缓冲区
        normalColorBuf = new Color32[ScreenWidth * SCreenHeight];
        lateRipplebuf = new float[ScreenWidth * SCreenHeight];
        currentRipplebuf = new float[ScreenWidth * SCreenHeight];
    }

    void FixedUpdate()
    {
        // Time builds up over calls until at least 0.01 s has passed; only then does one wave step
        // run and the counter restart at zero.
        if (Times < 0.01f)
        {
            Times += Time.deltaTime;
            return;
        }

        //波动扩散
        RippleSpread();

        //波动数值转换为颜色数据
        BufToColor();

        //应用法线贴图
        AplyNormalTex();

        Times = 0;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (RippleMat != null)
        {
            // The unmodified frame goes in as the refraction source so the material can sample it
            // together with the ripple normals.
            RippleMat.SetTexture("_RefractionTex", src);
            Graphics.Blit(src, dest, RippleMat);
        }
        else
        {
            Graphics.Blit(src, dest);
        }
    }

    /// <summary>
    /// 水面波动算法，由周围四个点波动值之和的一半减去当前缓冲值
    /// 得到当前帧波动值，波动衰减为1/32
    /// </summary>
    public void RippleSpread()
    {
        float above, below, left, right;
        // Each cell reads its four neighbours from lateRipplebuf; at a grid edge the missing
        // neighbour is replaced by the one on the opposite side, e.g. column 0 uses i+1 as its
        // left, so no read leaves the buffer.
        for (int i = 0; i < lateRipplebuf.Length; i++)
        {
            //获取周围四个点的波动值
            if (i % ScreenWidth - 1 >= 0)
            {
                left = lateRipplebuf[i - 1];
            }
            else
            {
                left = lateRipplebuf[i + 1];
            }


            if (i % ScreenWidth + 1 < ScreenWidth)
            {
                right = lateRipplebuf[i + 1];
            }
            else
            {
                right = lateRipplebuf[i - 1];
            }
            if (i - ScreenWidth >= 0)
            {
                above = lateRipplebuf[i - ScreenWidth];
            }
            else
            {
                above = lateRipplebuf[i + ScreenWidth];
            }

            if (i + ScreenWidth < lateRipplebuf.Length)
            {
                below = lateRipplebuf[i + ScreenWidth];
            }
            else
            {
                below = lateRipplebuf[i - ScreenWidth];
            }



            //计算当前帧波动值
            currentRipplebuf[i] = (left + right + above + below) / 2 - currentRipplebuf[i];
            //衰减1/32
            currentRipplebuf[i] = currentRipplebuf[i] - (currentRipplebuf[i] / 32);
            // Values between -1 and 1 are set to 0; the negative values that AddRipplePoint writes
            // are kept and spread.
            if (currentRipplebuf[i] < 1 && currentRipplebuf[i] > -1)
            {
                // Worked step: four neighbours of 10 and an older value of 0 give 40/2 - 0 = 20,
                // then 20 - 20/32 = 19.375; a result such as 0.6 is zeroed here, so small waves
                // die out.
                currentRipplebuf[i] = 0;
            }
        }
        //交换数组，互为当前帧和前一帧数组
        float[] t = lateRipplebuf;
        // After the swap lateRipplebuf holds the heights just computed and currentRipplebuf the
        // older ones, which the next step subtracts as the previous value.
        lateRipplebuf = currentRipplebuf;
        currentRipplebuf = t;
    }

    /// <summary>
    /// 将波动数值转换为颜色数值
    /// </summary>
    public void BufToColor()
    {
        // Reads lateRipplebuf, which after RippleSpread's swap is the newest step; a height of 0
        // maps to 128, e.g. -50 gives 78 and 50 gives 178. Only green and alpha are written, so
        // red and blue keep their initial value of 0.
        for (int i = 0; i < lateRipplebuf.Length; i++)
        {
            //颜色范围0-255，偏移128
            normalColorBuf[i].g = (byte)(lateRipplebuf[i] + 128);
            normalColorBuf[i].a = (byte)(lateRipplebuf[i] + 128);
        }
    }

    public void OnClickScreen()
    {
        // Input.mousePosition is in screen pixels with the origin at bottom left; AddRipplePoint
        // converts it to grid cells.
        Vector3 pos = Input.mousePosition;
        //点击位置和点击区域大小
        AddRipplePoint((int)pos.x, (int)pos.y, rippleSize, rippleWeight);
    }

    public void SrartWater(Vector3 posValue)
    {
        // Half the screen size is added, so a position of (0,0) becomes the screen centre, e.g.
        // (960,540) on a 1920×1080 screen.
        posValue.x = posValue.x + Screen.width / 2;
        posValue.y = posValue.y + Screen.height / 2;
        AddRipplePoint((int)posValue.x, (int)posValue.y, rippleSize, rippleWeight);
    }

    /// <summary>
    /// 在指定位置添加指定大小和力度值的波动点
    /// </summary>
    public void AddRipplePoint(int x, int y, int rippleSize, int rippleweight)
    {
        // Pixel coordinates become cell coordinates, e.g. a click at (540,960) marks centre cell
        // (54,96); a centre whose flat index falls outside the buffer adds nothing.
        int Center_x = x / 10;
        int Center_y = y / 10;
        if (ScreenWidth * Center_y + Center_x >= lateRipplebuf.Length)
        {
            return;
        }
        if (ScreenWidth * Center_y + Center_x < 0)
        {
            return;
        }

        // The loops walk a square of side 2*rippleSize cells around the centre, and the distance
        // test keeps only the disc, so rippleSize is a radius in cells, not pixels.
        for (int i = Center_x - rippleSize; i < Center_x + rippleSize; i++)
        {
            for (int j = Center_y - rippleSize; j < Center_y + rippleSize; j++)
            {
                // Every cell inside the circle is disturbed; a cell whose index falls outside the
                // buffer is skipped.
                if ((i - Center_x) * (i - Center_x) + (j - Center_y) * (j - Center_y) < rippleSize * rippleSize)
                {
                    if (ScreenWidth * j + i >= lateRipplebuf.Length)
                    {
                        continue;
                    }
                    if (ScreenWidth * j + i < 0)
                    {
                        continue;
                    }

                    // Writing into lateRipplebuf means the next RippleSpread reads this depression
                    // as neighbour heights and spreads it; overlapping clicks overwrite rather
                    // than add.
                    lateRipplebuf[ScreenWidth * j + i] = -rippleweight;
                }
            }
        }
    }

    /// <summary>
    /// 应用波动形成的法线贴图
    /// </summary>
    public void AplyNormalTex()
    {
        // Apply uploads the pixel array to the GPU; without it the material keeps showing the old
        // normals.
        normalTex.SetPixels32(normalColorBuf);
        normalTex.Apply();
    }


}
