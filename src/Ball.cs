/*
 * Per-ball behaviour for a merge game: each ball has a power level, reports the end of a shot to
 * the GameMediator found through the ScriptsController tag, and merges with a touching ball of
 * equal power. A merge starts in OnCollisionEnter or an outside call to RangeMerge, which pins
 * both balls. Update then slides this ball onto its partner, calls the partner's MergeHandler to
 * raise its level and redraw it, and schedules ClearBall to destroy this ball's parent object. The
 * mediator's batter count speeds the slide and is passed on to the fuse effect.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

using strange.extensions.dispatcher.eventdispatcher.impl;

public class Ball : EventMediator
{


    /// <summary>
    /// Level of the ball; skins and colours are indexed at powerNum - 1, and it is set to 0 on a
    /// ball that is about to be removed.
    /// </summary>
    public int powerNum = 1;
    public bool isFire = false;
    /// <summary>
    /// One-shot guard so that FireBallComplete is reported at most once per ball.
    /// </summary>
    public bool isDispatch = true;
    public float scaleNum = 1f;

    /// <summary>
    /// Cleared while an unfired ball overlaps another ball; see the trigger handlers.
    /// </summary>
    public bool isCanFire = true;

    /// <summary>
    /// Holds one of the BuffTypeEnum values.
    /// </summary>
    public int buffType = 0;
    /// <summary>
    /// True while a merge is pending and Update should move this ball toward mergeObj.
    /// </summary>
    bool isCheckPoint = false;
    /// <summary>
    /// Partner ball this one slides onto; null when no merge is pending.
    /// </summary>
    GameObject mergeObj;

    /// <summary>
    /// Set on both balls of a pending merge so that neither joins a second one.
    /// </summary>
    public bool isEnter = false;
    GameMediator gameMediator;

    public bool isMerged = false;

    /// <summary>
    /// Set once this ball has reached its partner and is waiting to be destroyed.
    /// </summary>
    public bool isClearing = false;

    /// <summary>
    /// Game time before which Update holds a delayed merge; 0 means no delay and no recheck of
    /// powers.
    /// </summary>
    public float delayCallTime = 0;

    // Use this for initialization
    void Start()
    {
        gameMediator = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Base slide speed is 5 units per second, raised by the batter count: batterNum 2 gives 5
        // * 1.2 = 6, and any value above 3 gives 5 * 1.4 = 7.
        float speedTime = 5f;
        if (gameMediator.batterNum > 3)
        {
            speedTime *= 1.4f;
        }
        else if (gameMediator.batterNum > 2)
        {
            speedTime *= 1.3f;
        }
        else if (gameMediator.batterNum > 1)
        {
            speedTime *= 1.2f;
        }
        else if (gameMediator.batterNum > 0)
        {
            speedTime *= 1.1f;
        }

        float speed = speedTime * Time.deltaTime;

        // Runs only while a merge is pending, and for a delayed merge only after delayCallTime has
        // passed.
        if (isCheckPoint && Time.time > delayCallTime)
        {
            // A delayed merge is rechecked here: if the partner's power changed during the wait,
            // both balls get their physics back and the merge is dropped.
            if (delayCallTime != 0 && mergeObj.GetComponent<Ball>().powerNum != powerNum)
            {
                isEnter = false;
                delayCallTime = 0;
                mergeObj.GetComponent<Ball>().isEnter = false;
                mergeObj.GetComponent<Rigidbody>().isKinematic = false;
                this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                this.gameObject.GetComponent<Rigidbody>().WakeUp();
                this.gameObject.GetComponent<SphereCollider>().isTrigger = false;
                this.gameObject.GetComponent<Rigidbody>().useGravity = true;
                mergeObj = null;
                delayCallTime = 0;
                isCheckPoint = false;
            }

            if (mergeObj != null)
            {
                Vector3 selfPos = this.gameObject.GetComponent<RectTransform>().position;
                Vector3 targetPos = mergeObj.GetComponent<RectTransform>().position;

                // Within 0.12 units the merge completes: the partner levels up, and this ball
                // zeroes its power and is destroyed 0.2 s later, with any pending ClearBall timer
                // restarted.
                if (Vector3.Distance(selfPos, targetPos) < 0.12f)
                {
                    isClearing = true;
                    mergeObj.GetComponent<Ball>().MergeHandler();
                    if (IsInvoking("ClearBall"))
                    {
                        CancelInvoke("ClearBall");
                    }
                    Invoke("ClearBall", 0.2f);
                    isCheckPoint = false;
                    powerNum = 0;
                }
                else
                {
                    this.gameObject.transform.position = Vector3.MoveTowards(this.gameObject.transform.position, targetPos, speed);
                }
            }
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        // For a ball not yet shot, touching another ball blocks firing; each new contact restarts
        // the 1.5 s timer, and leaving the contact allows firing again at once.
        if (!isFire)
        {
            if (collision.tag == "Ball")
            {
                isCanFire = false;
                if (IsInvoking("OnclearCanFire"))
                {
                    CancelInvoke("OnclearCanFire");
                }
                Invoke("OnclearCanFire", 1.5f);
            }
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        if (!isFire)
        {
            if (collision.tag == "Ball")
                isCanFire = true;
        }
    }

    void OnclearCanFire()
    {
        isCanFire = true;
    }

    void OnCollisionEnter(Collision other)
    {
        // A fired ball's first contact with anything other than a wall ends the shot.
        if (isDispatch && other.collider.tag != "Wall")
        {
            if (isFire)
            {
                gameMediator.FireBallComplete();
                isDispatch = false;
            }
        }
        Ball subObj = other.collider.gameObject.GetComponent<Ball>();
        // A ball struck by a ball with isFire set also reports the shot as complete, guarded by
        // its own isDispatch.
        if (other.collider.tag == "Ball" && subObj.isFire)
        {
            if (isDispatch)
            {
                gameMediator.FireBallComplete();
                isDispatch = false;
            }

            // Merge logic runs only when this ball is fired and neither ball is already part of a
            // merge.
            if (isFire && !isEnter && !subObj.isEnter)
            {
                // A weight-buff ball drops to power 0, plays the fuse effect with colour 0 and is
                // destroyed 0.4 s later instead of merging.
                if (buffType == BuffTypeEnum.weightBuffType)
                {
                    powerNum = 0;
                    Color col = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballColors[powerNum];
                    Fuse(col);
                    gameMediator.AddFouscBall();
                    Invoke("ClearBall", 0.4f);
                }
                else
                {
                    // A random-buff ball takes this ball's power and loses its buff, so the
                    // equality test below always passes for it.
                    if (subObj.buffType == BuffTypeEnum.randomBuffType)
                    {
                        subObj.powerNum = powerNum;
                        subObj.buffType = BuffTypeEnum.noBuff;
                    }
                    if (subObj.powerNum == powerNum)
                    {
                        RangeMerge(other.collider.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pins the partner as kinematic and turns this ball into a kinematic trigger without gravity,
    /// so it passes through colliders while Update moves it by hand. Does nothing if this ball is
    /// already engaged or already has a target. With isDelay the move waits 0.3 s, and Update
    /// checks again that the powers still match.
    /// </summary>
    public void RangeMerge(GameObject obj, bool isDelay = false)
    {
        if (!isEnter && mergeObj == null)
        {
            mergeObj = obj;
            mergeObj.GetComponent<Ball>().isEnter = true;

            mergeObj.GetComponent<Rigidbody>().isKinematic = true;
            mergeObj.GetComponent<SphereCollider>().isTrigger = false;
            isEnter = true;
            this.gameObject.GetComponent<Rigidbody>().Sleep();
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            this.gameObject.GetComponent<SphereCollider>().isTrigger = true;
            if (isDelay)
            {
                delayCallTime = Time.time + 0.3f;
            }
            else
            {
                delayCallTime = 0;
            }

            isCheckPoint = true;
        }
    }

    /// <summary>
    /// Gives the partner back its gravity and frees it for new merges, then destroys the parent
    /// object, which is the ball's root, so this component must sit on a child object.
    /// </summary>
    public void ClearBall()
    {
        if (mergeObj)
        {
            mergeObj.GetComponent<Ball>().isEnter = false;

            mergeObj.GetComponent<Rigidbody>().WakeUp();
            mergeObj.GetComponent<SphereCollider>().isTrigger = false;
            mergeObj.GetComponent<Rigidbody>().useGravity = true;
        }
        mergeObj = null;
        isEnter = false;
        isCheckPoint = false;
        powerNum = 0;
        Destroy(this.gameObject.transform.parent.gameObject);
    }


    /// <summary>
    /// Called on the ball that stays. For powerNum 3 it scores 3, plays the fuse effect with
    /// ballColors[3], rises to 4, and UpdatePowner then paints ballColors[3] too, so the effect and
    /// the new body share a colour. CheckRangeBall runs last, so chained merges see the raised
    /// power. A ball at power 0 is left alone.
    /// </summary>
    public void MergeHandler()
    {
        if (powerNum > 0)
        {
            isMerged = true;
            gameMediator.UpdateCurScore(powerNum);
            Color col = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballColors[powerNum];
            Fuse(col);
            powerNum++;
            gameMediator.UpdateMaxBall(this.transform.parent.gameObject);
            UpdatePowner();

            gameMediator.CheckRangeBall(this.gameObject);
        }
    }

    /// <summary>
    /// Adds a FuseEffect to the parent on first use and reuses it afterwards.
    /// </summary>
    void Fuse(Color color)
    {
        if (this.transform.parent.gameObject.GetComponent<FuseEffect>())
        {
            this.transform.parent.gameObject.GetComponent<FuseEffect>().SrartEffect(color, gameMediator.batterNum);
        }
        else
        {
            this.transform.parent.gameObject.AddComponent<FuseEffect>();
            this.transform.parent.gameObject.GetComponent<FuseEffect>().SrartEffect(color, gameMediator.batterNum);
        }
    }

    /// <summary>
    /// Needs powerNum of at least 1, since skins and colours are indexed at powerNum - 1. Buff
    /// balls take their overlay from buffBallSkins at buffType - 1 and get no light circle. The
    /// base mesh texture comes from the ball definition's meshImg, also counted from 1.
    /// </summary>
    public void UpdatePowner()
    {
        if (buffType != BuffTypeEnum.noBuff)
        {
            this.GetComponent<MeshRenderer>().materials[1].mainTexture = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.buffBallSkins[buffType - 1];
        }
        else
        {
            this.GetComponent<MeshRenderer>().materials[1].mainTexture = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballSkins[powerNum - 1];
        }

        Color col = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballColors[powerNum - 1];
        this.GetComponent<MeshRenderer>().materials[0].SetColor("_Color", col);

        int skinId = GameDefManager.INSTANCE.GetBallDef(powerNum).meshImg;
        this.GetComponent<MeshRenderer>().materials[0].mainTexture = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballColorMeshSkins[skinId - 1];

        if (buffType == BuffTypeEnum.noBuff)
        {
            SetBallLightCircle();
        }
    }

    public void SetBallLightCircle()
    {
        if (buffType != BuffTypeEnum.noBuff)
        {
            return;
        }
        Util.ChangeLightCircle(this.gameObject, "");
    }

    /// <summary>
    /// Scores the ball's power and plays its fuse effect, then 0.1 s later knocks it with a random
    /// force and destroys it 0.2 s after that.
    /// </summary>
    public void DieHandler()
    {
        gameMediator.UpdateCurScore(powerNum);
        Color col = GameObject.FindGameObjectWithTag(Tags.ScriptsController).GetComponent<GameMediator>().view.ballColors[powerNum];
        Fuse(col);
        Invoke("AddFourceHanler", 0.1f);
    }

    void AddFourceHanler()
    {
        // Integer Random.Range excludes its upper bound, so x falls in -50..49 and y in 50..149.
        this.gameObject.GetComponent<Rigidbody>().AddForce(Random.Range(-50, 50), Random.Range(50, 150), 0);
        Invoke("ClearBall", 0.2f);
    }
}
