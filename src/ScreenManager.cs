/*
 * Computes screen-adaptation factors by comparing the running screen with a 750x1334 design
 * resolution, then applies them to object scales. CheckScale must run first: it fills scaleFactor,
 * ScreenXScale, isXR and isPad, which the scaling, ExtraIpadScale and getXROffest methods read,
 * and until then those keep their defaults of 1, 0 and false. The class is a lazily created
 * singleton reached through Instance. It also reports whether the current touch or pointer is over
 * UI, and which scene is active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ScreenManager
{
    public float scaleFactor = 1f;
    public float PlanScreenWidth = 750;
    public float PlanScreenHeight = 1334;

    public static int MainScreenType = 1;

    public static int ShopScreenType = 2;
    /// <summary>
    /// Created on the first read of Instance. The scaling methods read their factors through
    /// Instance, so a separately constructed object would still apply the singleton's values.
    /// </summary>
    private static ScreenManager _instance;
    public static ScreenManager Instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = new ScreenManager();
            }
            return _instance;
        }
    }


    

    public float ScreenPlaneRatio;   //设计分辨率高宽比
    public float ScreenRatio;        //当前分辨率宽高

    public float ScreenXScale;      //坐标转换比例

  

    public bool isXR;
    public bool isPad;
    /// <summary>
    /// 核心函数，检查屏幕差距，并设置缩放比
    /// </summary>
    public void CheckScale()
    {
        ScreenPlaneRatio = PlanScreenHeight / PlanScreenWidth;
        ScreenRatio = (float)Screen.height / Screen.width;
      
        // Below 1 when the screen is taller than the design; for example, 1080x2340 gives 1.7787 /
        // 2.1667 ≈ 0.82.
        ScreenXScale = ScreenPlaneRatio / ScreenRatio;



        // Uniform fit factor, limited by the tighter axis; the same 1080x2340 screen gives
        // min(1.44, 1.754) = 1.44.
        scaleFactor = Mathf.Min(Screen.width / PlanScreenWidth, Screen.height / PlanScreenHeight);

       
       

        // The float cast is needed, because integer division would give 0 on any portrait screen
        // and set isXR there. 1080/2340 ≈ 0.46 sets isXR.
        if ((float)Screen.width / Screen.height <= 0.50f)
        {
            isXR = true;
        }
        else
        {
            isXR = false;
        }

        // A ratio above 0.7, such as 1536x2048 = 0.75, sets isPad. The ranges for isXR and isPad
        // do not overlap, so CheckScale never sets both.
        if ((float)Screen.width / Screen.height > 0.7f)
        {
            isPad = true;
        }
        else
        {
            isPad = false;
        }

        Debug.Log("Screen.width:" + Screen.width);
        Debug.Log("Screen.height:" + Screen.height);
        Debug.Log("屏幕比：" + Instance.scaleFactor);
    }



    public float ExtraIpadScale()
    {
        float x=1f;
        if (isPad)
        {
            x = 0.8f;
        }
        return x;
    }

    public void GlobleScaleAdaption() {
        var sceneIndex = SceneManager.GetActiveScene().buildIndex;
     
    
    
    }
    public float getXROffest() {
        if (isXR)
        {
            return 0.9f;
        }
        else if (isPad)
        {

            return 1.08f;
        }
        else {

            return 1f;
        }
    }
    /// <summary>
    /// 缩放适配
    /// </summary>
    /// <param name="obj"></param>
    public void ScaleCon(GameObject obj)
    {
        Debug.Log("测试缩放适配");
       
        // RectTransform is tested before Transform because it is the subtype. Either branch
        // multiplies x and y by scaleFactor and keeps z.
        if (obj.GetComponent<RectTransform>())
        {
            float x = obj.GetComponent<RectTransform>().localScale.x * Instance.scaleFactor;
            float y = obj.GetComponent<RectTransform>().localScale.y * Instance.scaleFactor;
            float z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            float x = obj.GetComponent<Transform>().localScale.x * Instance.scaleFactor;
            float y = obj.GetComponent<Transform>().localScale.y * Instance.scaleFactor;
            float z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }


    public void ScaleCon_Height(GameObject obj)
    {

      
        float ssf;
        // Stretches y only when the screen is relatively taller than the design, by height ratio
        // over width ratio; 1080x2340 gives 1.754 / 1.44 ≈ 1.22. Wider screens keep y unchanged.
        if ((Screen.width / PlanScreenWidth) > (Screen.height / PlanScreenHeight))
        {
            ssf = 1;
        }
        else {
            ssf = 1f * ((Screen.height / PlanScreenHeight) / (Screen.width / PlanScreenWidth));
        }

        
        if (obj.GetComponent<RectTransform>())
        {
            float x = obj.GetComponent<RectTransform>().localScale.x;
            float y = obj.GetComponent<RectTransform>().localScale.y * ssf;
            float z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            float x = obj.GetComponent<Transform>().localScale.x;
            float y = obj.GetComponent<Transform>().localScale.y* ssf;
            float z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }

    public void ScaleCon_x(GameObject obj)
    {
        Debug.Log("测试缩放适配");

        float ssf;
        // The opposite case to ScaleCon_Height: only a relatively wider screen rescales x, by
        // ScreenXScale, which CheckScale must have set. 1536x2048 gives 1.7787 / 1.3333 ≈ 1.33.
        if ((Screen.width / PlanScreenWidth) > (Screen.height / PlanScreenHeight))
        {
            ssf = Instance.ScreenXScale;
        }
        else
        {
            ssf = 1;
        }
        if (obj.GetComponent<RectTransform>())
        {
            float x = obj.GetComponent<RectTransform>().localScale.x * ssf;
            float y = obj.GetComponent<RectTransform>().localScale.y;
            float z = obj.GetComponent<RectTransform>().localScale.z;
            obj.GetComponent<RectTransform>().localScale = new Vector3(x, y, z);
        }
        else if (obj.GetComponent<Transform>())
        {
            float x = obj.GetComponent<Transform>().localScale.x * ssf;
            float y = obj.GetComponent<Transform>().localScale.y;
            float z = obj.GetComponent<Transform>().localScale.z;
            obj.GetComponent<Transform>().localScale = new Vector3(x, y, z);
        }
    }

    public bool UICheck()
    {
        // On Android and iOS only the first touch counts, and only in the frame its phase is
        // Began; held or moving touches return false. Other platforms test the mouse pointer. Both
        // paths need EventSystem.current to exist.
        if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
        {

            bool isOverUI = false;
            if (Input.touchCount > 0)
            {

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {

                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {

                        isOverUI = true;

                    }
                }
            }
    
            return isOverUI;
        }
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();

    }

    /// <summary>
    /// 当前场景类型
    /// </summary>
    /// <returns></returns>
    public int GetCurScenceIndex() {

        return SceneManager.GetActiveScene().buildIndex;

    }
}
