/*
 * Runs the level-change sequence after a win as a chain of timed Invoke calls. FallStart caches
 * the two canvas prefabs and the old floor halves, lock and GameSpart. It then retags the current
 * canvases and lock with Old tags so that later lookups by the plain tags skip them. Falling
 * creates the new canvases and starts the closing animations. One second later UnderOpen opens the
 * floor, launches the lock and animates the camera, then schedules cleanup, the passage close, the
 * camera reset and finally GameMediator.OnVictoryComplete, 4.5 seconds after UnderOpen.
 */
using UnityEngine;
using System.Collections.Generic;

public class VictoryFall : MonoBehaviour {

    private GameObject CanvasBgPrefabs;
    private GameObject CanvasGamePrefabs;
    private GameObject OldUnderPlanLeft;
    private GameObject OldUnderPlanRight;
    private GameObject OldLock;
    private GameObject OldGameSpart;
	void Start () {
	
	}

    /// <summary>
    /// Must run before Falling, because it fills every field that Falling and UnderOpen use. The
    /// lock is captured by its LockRing tag before that tag is replaced.
    /// </summary>
    public void FallStart()
    {
        CanvasBgPrefabs = Util.GetObjPrefabs("CanvasBgPrefabs", "MyPrefabs/CanvasBgPrefabs");
        CanvasGamePrefabs = Util.GetObjPrefabs("CanvasGamePrefabs", "MyPrefabs/CanvasGamePrefabs");
        OldUnderPlanLeft = GameObject.FindGameObjectWithTag("UnderLeft");
        OldUnderPlanRight = GameObject.FindGameObjectWithTag("UnderRight");
        OldLock = GameObject.FindGameObjectWithTag("LockRing");

        // Retagging keeps the old objects reachable under the Old tags for DestroyOld and frees
        // the plain tags for the instances created in Falling.
        GameObject.FindGameObjectWithTag("CanvasBg").tag = "CanvasBgOld";
        GameObject.FindGameObjectWithTag("CanvasGame").tag = "CanvasGameOld";
        GameObject.FindGameObjectWithTag("LockRing").tag = "LockRingOld";
        OldGameSpart = GameObject.FindGameObjectWithTag("GameSpart");

        // Even with zero delay, Falling is scheduled through Invoke rather than called inline.
        Invoke("Falling",0);
    }

    public void Falling()
    {
        GameObject bg = Instantiate(CanvasBgPrefabs);
        bg.name = "CanvasBg";
        // SetParent keeps world position by default, so the new canvases stay where the prefab
        // places them in world space.
        bg.transform.SetParent(GameObject.FindGameObjectWithTag("ContextView").transform);
        GameObject game = Instantiate(CanvasGamePrefabs);
        game.name = "CanvasGame";
        game.transform.SetParent(GameObject.FindGameObjectWithTag("ContextView").transform);

        OldLock.transform.parent.gameObject.GetComponent<Animation>().Play();
        OldUnderPlanLeft.GetComponent<Animation>().Play();
        // Clearing the tag lets later UnderLeft and UnderRight lookups skip these objects; the
        // fields still hold them for UnderOpen.
        OldUnderPlanLeft.tag = "Untagged";
        OldUnderPlanRight.GetComponent<Animation>().Play();
        OldUnderPlanRight.tag = "Untagged";
        GameObject.FindGameObjectWithTag("ScriptsController").GetComponent<GameMediator>().ReplaceBgSkin();

        Invoke("UnderOpen", 1);

        
    }

    void UnderOpen()
    {
        // Turning off isKinematic hands the lock to physics, so the upward force of 300
        // (ForceMode.Force by default) can move it.
        OldLock.GetComponent<Rigidbody>().isKinematic = false;
        OldLock.GetComponent<Rigidbody>().AddForce(0, 300, 0);
        OldLock.GetComponent<Animation>().Play();

        OldGameSpart.GetComponent<Animation>().Play();

        // Assigning the clip before Play switches each floor half to its named open animation.
        OldUnderPlanLeft.GetComponent<Animation>().clip = OldUnderPlanLeft.GetComponent<Animation>().GetClip("UnderLeftOpen");
        OldUnderPlanLeft.GetComponent<Animation>().Play();

        OldUnderPlanRight.GetComponent<Animation>().clip = OldUnderPlanRight.GetComponent<Animation>().GetClip("UnderRightOpen");
        OldUnderPlanRight.GetComponent<Animation>().Play();

        GameObject.FindGameObjectWithTag("GameCamera").GetComponent<Animation>().Play();
        GameObject.FindGameObjectWithTag("ScriptsController").GetComponent<GameMediator>().InitTarGetBall();
        // Times count from UnderOpen: the lock goes at 1.5 s, the old canvases at 2.3 s, the
        // passage closes at 3 s, the camera resets at 3.5 s and completion follows at 4.5 s.
        Invoke("DestroyLock",1.5f);
        Invoke("DestroyOld", 2.3f);
        Invoke("ClosePassWay", 3);
        Invoke("ResetCamera", 3.5f);
    }

    void DestroyLock()
    {

        // Unity's bool check skips a lock that is already destroyed.
        if (OldLock)
        {
            Destroy(OldLock);
        }

    }

    void ClosePassWay()
    {
        // The old background now carries CanvasBgOld, so this lookup cannot return it.
        Animation Anim = GameObject.FindGameObjectWithTag("CanvasBg").transform.Find("UpPassBg").GetComponent<Animation>();
        Anim.Play();
    }

    void DestroyOld()
    {
        GameObject oldBenefits = GameObject.FindGameObjectWithTag("CanvasGameOld").transform.Find("GameSpart").gameObject;
        GameObject newBenefits = GameObject.FindGameObjectWithTag("CanvasGame").transform.Find("GameSpart").gameObject;
        List<GameObject> addFlyIconArr = new List<GameObject>();
        // Children are copied to a list first because reparenting removes them from oldBenefits,
        // which would shift indices and shrink childCount during the loop.
        for (int j = 0; j < oldBenefits.transform.childCount; j++)
        {
            addFlyIconArr.Add(oldBenefits.transform.GetChild(j).gameObject);
        }
        //把旧的收益图标整体移到新的收益图标物体
        for (int i=0;i< addFlyIconArr.Count;i++)
        {
            addFlyIconArr[i].transform.SetParent(newBenefits.transform);
        }

        // Found by the Old tags, so only the canvases from before the change are destroyed; the
        // moved icons live on under the new GameSpart.
        Destroy(GameObject.FindGameObjectWithTag("CanvasBgOld").gameObject);
        Destroy(GameObject.FindGameObjectWithTag("CanvasGameOld").gameObject);
    }
    void ResetCamera()
    {
        // Only y is zeroed on the new canvases and the game camera; x and z are kept.
        Vector3 vec = GameObject.FindGameObjectWithTag("CanvasGame").transform.position;
        vec.y = 0;
        GameObject.FindGameObjectWithTag("CanvasGame").transform.position = vec;
        vec = GameObject.FindGameObjectWithTag("CanvasBg").transform.position;
        vec.y = 0;
        GameObject.FindGameObjectWithTag("CanvasBg").transform.position = vec;
        vec = GameObject.FindGameObjectWithTag("GameCamera").transform.position;
        vec.y = 0;
        GameObject.FindGameObjectWithTag("GameCamera").transform.position = vec;

        Invoke("FallComplete", 1);
    }

    void FallComplete()
    {
        // Finds the controller by object name, while the other GameMediator calls in this class
        // find it by tag.
        GameObject.Find("ScriptsController").GetComponent<GameMediator>().OnVictoryComplete();
    }


}
