/*
 * Runs the ball-merging game loop. It listens on the event dispatcher for menu and overlay events,
 * spawns an aiming ball at the top of the play area, lets the player drag it sideways and release
 * it under gravity, and reacts to the merge, score and landing calls it receives. Every ball in
 * play is a child of the object tagged "GameSpart", and each has a "Ball_Gem_0" child that carries
 * the Ball script and the physics components. Most methods re-scan that container instead of
 * keeping their own list. The board is saved to the model as a colon- and semicolon-separated
 * string and rebuilt by LoadBalls when the mediator registers. Invoke timers (CheckCreatBall,
 * FireBallCallBack, CheckBatter) order spawning, saving and combo counting.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using System;

public class GameMediator : EventMediator {
	
	/// <summary>
	/// Ball prefab, loaded lazily by Start or LoadBalls. CreatBall and CreatSaveBall both
	/// instantiate it, so it must be loaded before either of them runs.
	/// </summary>
	private GameObject _prefab;
	/// <summary>
	/// True from a press that did not land on UI until the release. While it is true, Update calls
	/// MoveBall every frame.
	/// </summary>
	private bool isMouseDown;
	/// <summary>
	/// Definition of the current mission: goal power, size ratios and the creatable power range. It
	/// is reloaded whenever the mission number changes, so every goal and size check follows the
	/// active mission.
	/// </summary>
	private MissionDef missionDef;
	/// <summary>
	/// The aiming ball last spawned by CreatBall, and its Rigidbody. MoveBall and StartFire act
	/// only on this pair.
	/// </summary>
	private Rigidbody creatRbody;
	private GameObject creatBall;
	private string curBallSkin;
	/// <summary>
	/// Mesh of the selected skin, applied to plain balls. buffBallMesh is shared by every bomb and
	/// random ball.
	/// </summary>
	private Mesh curMesh;
	private Mesh buffBallMesh;
	/// <summary>
	/// Container of the ball that reached the goal power. DestroyHeightestBall removes it, and
	/// ClearAllBall leaves it in place.
	/// </summary>
	public GameObject maxBallObj;
	private Transform ballLine;
	/// <summary>
	/// Merges counted inside one combo window. totalbatterNum counts finished combos until
	/// OnClearBatterNum resets it.
	/// </summary>
	public int batterNum;
	private int totalbatterNum;
	/// <summary>
	/// Spawn counter. When it reaches the configured threshold an interstitial ad is shown and the
	/// counter goes back to 0. Reaching the goal, levelling up and the "Clear_CreatBallNum" event
	/// also reset it.
	/// </summary>
	private int creatBallNum;
	/// <summary>
	/// Set once the goal is reached. It keeps further goal merges from advancing the mission again
	/// until OnVictoryComplete clears it.
	/// </summary>
	private bool isPlayClearance;
	public bool isMaxLevelToFirst;
	private List<Ball> dieBallList;
	/// <summary>
	/// World point of the last press. MoveBall measures its offset from this point, not from the
	/// previous frame.
	/// </summary>
	private Vector3 lastMousePosition = Vector3.zero;
	/// <summary>
	/// While true, the next combo may dispatch the RemoveBall gift. After it fires, the flag stays
	/// false for the 15-second cooldown below.
	/// </summary>
	private bool RedGiftState_RemoveBall_CD_IsOpen = true;
	private float RedGiftState_RemoveBall_CD_Time = 15f;

	//小球游戏中鼠标与手机操作的开关
	public bool isCanVictoryFall = true;	//游戏成功
	/// <summary>
	/// False from the moment the goal is reached until OnVictoryComplete. This stops the routine
	/// saves from overwriting the snapshot taken with the dropping flag.
	/// </summary>
	private bool isCanSaveBallsPos = true;	//游戏掉落的时候禁止存档
	
	[Inject]
    public GameView view{ get; set; }
    [Inject]
	public Model model{ get; set; }
	[Inject]
	public GameOptions GameOptions{ get; set; }

	/// <summary>
	/// Registration order matters. InitTarGetBall must set missionDef before LoadBalls, because
	/// CreatSaveBall reads the goal and size ratios from it. CheckNowAllBalls then inspects the
	/// balls that were just rebuilt.
	/// </summary>
	public override void OnRegister(){

        //设置背景图片
        ReplaceBgSkin();
            
		view.Init();
		view.InitBallData();
		
		//监听游戏开始
		dispatcher.AddListener("MainGame_GameStart", GameStartEnter);

		dispatcher.AddListener("MainGame_Reset", GameOnReset);
		//监听使用炸弹道具
		dispatcher.AddListener("Menu_ClickBombBtn", OnUseBomb);
		//监听随机小球使用
		dispatcher.AddListener("Menu_ClickRandomBallBtn", OnUseRandomBall);
		//监听游戏皮肤更换
		dispatcher.AddListener("MainGame_ChangeBallSkin", ChangeBallSkin);
        //监听游戏背景更换
        dispatcher.AddListener("MainGame_ReplaceBgSkin", ReplaceBgSkin);
        //监听复活弹出界面后的死亡游戏重置
        dispatcher.AddListener("OverUI_RestGame", OnGameReset);
        //监听复活弹出界面后的死亡游戏继续
        dispatcher.AddListener("OverUI_ContinueGame", GameOnContinue);
        dispatcher.AddListener("GlobalChangeGlobalLight", ChangeGlobalLight);	//监听更换环境光
        dispatcher.AddListener("Clear_CreatBallNum", OnClearCreatBallNum);	//监听clear非黏连球的数量
		dispatcher.AddListener("MainGame_ClearBatterNum", OnClearBatterNum);	//监听clear连击记录


		// Screen scaling runs before any ball is rebuilt, so restored positions land in the
		// adapted container.
		ScaleAdaptationList();
		InitTarGetBall();
		LoadBalls();


        CheckNowAllBalls();
		
    }
    

	/*******修改目标球*********/
	public void InitTarGetBall(){
		// Loads the mission definition, the target power, the experience cap of the current level,
		// and both meshes.
		missionDef = GameDefManager.INSTANCE.GetMissionDef(model.GetMission());
		model.SetTargetPow(missionDef.GoalBallId);
		PlayerLevelDef playerLevelData = GameDefManager.INSTANCE.GetPlayerLevelDef(model.GetLevel());
        model.curLevelMaxExp = playerLevelData.LevelUpExp;
        view.InitTarGetBall(model.GetTargetPow());
                
        //加载皮肤图片
        curBallSkin = model.curBallSkinName;
        string skinPath = "Mesh/Mesh/" + curBallSkin;
        curMesh = Util.GetGameBallMesh(curBallSkin, skinPath);
        // The buff mesh comes from the skin definition with a fixed id, so bomb and random balls
        // never follow the chosen skin.
        SkinDef buffSkinData = GameDefManager.INSTANCE.GetSkinDefById(1001);
        string buffSkinPath = "Mesh/Mesh/" + buffSkinData.Image;
        buffBallMesh = Util.GetGameBallMesh(buffSkinData.Image, buffSkinPath);

        //函数修改的时候吧连击隐藏
        ballLine = GameObject.FindGameObjectWithTag("CanvasGame").transform.Find("BallLine");
        // The combo line may be missing from the canvas. MoveBall looks it up again later if this
        // lookup found nothing.
        if (ballLine)
        {
            ballLine.gameObject.SetActive(false);
        }
	}

    //关卡切换时确认小球状态
    private void CheckNowAllBalls()
    {

		//当游戏为掉落中的时候，拿取最大的小球进行操作
		Debug.Log("进来了");
		// A save with the dropping flag means the goal was reached before the game was saved. The
		// code looks for the first ball one power below the current goal, destroys only that one
		// through the view, and stops.
		if(model.GetIsDroping()){
			for(int i = 0;i < GameObject.FindGameObjectWithTag("GameSpart").transform.childCount;i++){
				if( GameObject.FindGameObjectWithTag("GameSpart").transform.GetChild(i).Find("Ball_Gem_0").GetComponent<Ball>().powerNum+1 == missionDef.GoalBallId){//这里有连击藏的
					Debug.Log("进来了2");
					view.DestroyHightestBall(GameObject.FindGameObjectWithTag("GameSpart").transform.GetChild(i).gameObject, GameObject.FindGameObjectWithTag("GameSpart").transform.GetChild(i).Find("Ball_Gem_0").GetComponent<Ball>().powerNum);
					break;
				}
			}
		}else{
			// On a normal load, the key box icon is shown or hidden from the saved level count.
			CheckIsShowKeyBoxIcon();
		}

	}
    //游戏逻辑处理
	private void GameStartEnter(){
		Debug.Log("游戏开始");
	}

    //游戏重新开始事件后续事件
    private void GameOnReset(IEvent evt)
    {
        // False tells the over screen that it was opened by a reset request. OnGameOver sets the
        // same flag to true on the death path.
        model.isGameOverToOverUI = false;
        dispatcher.Dispatch("Menu_MoveToOtherScreen", new UICommandData(UIName.OverUI, true));
    }

	//执行重新开始
    private void OnGameReset()
    {
		//设置关卡
		model.SetKeyBoxLevelNumCounte(0);
		// A full reset returns to mission 1 with zero key box count, experience and score.
		model.SetMission(1);
		missionDef = GameDefManager.INSTANCE.GetMissionDef(model.GetMission());
		model.SetTargetPow(missionDef.GoalBallId);
		model.SetCurExp(0);
		model.SetScore(0);
		
		dispatcher.Dispatch("Menu_UpdateCurScore", model.GetScore());
		//destroy所有小球
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");

		//清空游戏中的小球
		for (int i = 0; i < gameSpart.transform.childCount; i++) {
			// Destroy takes effect at the end of the frame, so childCount stays the same and the
			// forward loop still visits every child.
			Destroy(gameSpart.transform.GetChild(i).gameObject);
		}
		//初始化小球
		model.SetCurBallsInfo("");
		view.InitTarGetBall(model.GetTargetPow());
        // CreatBall's own ClearCreatBall also meets the doomed children, but only unfired ones are
        // destroyed a second time.
        CreatBall();
    }
    /// <summary>
    /// 游戏继续
    /// </summary>
    private void GameOnContinue()
    {

        // Continue after death collects every fired ball whose power is at or below the mission's
        // maximum creatable power. These balls are then removed one at a time.
        dieBallList = new List<Ball>();
        GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
        for (int i = 0; i < gameSpart.transform.childCount; i++)
        {
            Transform cTransform = gameSpart.transform.GetChild(i).transform.Find("Ball_Gem_0");
            Ball cBallScript = cTransform.GetComponent<Ball>();
            if (cBallScript.isFire && cBallScript.powerNum <= missionDef.GetMaxCreatBall())
            {
                dieBallList.Add(cBallScript);
            }
        }
        //清空游戏中的小球
        PlayDieHandler();

    }
    //死亡动画
    private void PlayDieHandler()
    {
        // Removes one ball every 0.2 s. With five balls, they die at 0, 0.2, 0.4, 0.6 and 0.8 s.
        // The chain ends when the list is empty.
        if (dieBallList.Count > 0)
        {
            dieBallList[0].DieHandler();
            dieBallList.RemoveAt(0);
            Invoke("PlayDieHandler", 0.2f);
        }
    }

    //摧毁最大的球
    private void DestroyHeightestBall()
    {
        // Runs 0.5 s after UpdateCurScore sees a merge reach the goal. Each run adds one to the
        // key box level count.
        model.AddKeyBoxLevelNumCount(1);//设置关卡钥匙宝箱计数
        view.DestroyHightestBall(maxBallObj);
    }
 

	//更改小球的位置以适应屏幕的分辨率
	private void ScaleAdaptationList(){
		// All three view scaling steps run together and do not depend on any order from this
		// mediator.
		view.ScaleAdaptationList();//容器碰撞的控件比例
		view.ScaleAdaptationHeightList();//容器范围的控件比例
		view.ScaleAdaptationList_x();//容器碰撞的控件比例
		Debug.Log("测试缩放111111111");
	}

	//初始化生成第一个小球
	void Start () {
		//Ball Prefab
		if (_prefab == null) {
			//从打好的AssetBundle资源包里获取对应的资源
			_prefab = Util.GetObjPrefabs("Ball","MyPrefabs/Ball/Ball");
		}
		//创建第一个小球
		CreatBall();
	}
	
	// Update is called once per frame
	void Update () {
		//点击开始射击
		if (Input.GetMouseButtonUp (0)) {
			// A release fires only when the press began off the UI and firing is allowed, which
			// means no victory fall is in progress. The press flag and the combo line are reset on
			// every release.
			if (isMouseDown && isCanVictoryFall) {
				StartFire ();
			}
			isMouseDown = false;
			if(ballLine){
				ballLine.gameObject.SetActive(false);
			}
		}
		// Runs after the release check, so a ball fired this frame is no longer dragged.
		if (isMouseDown) {
			MoveBall ();
		}


        if (Input.GetMouseButtonDown(0))
        {
            // Stores the press point before the UI check, so MoveBall always has a fresh reference
            // point.
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (!ScreenManager.Instance.UICheck())
            {
                isMouseDown = true;
				//判断是否点击下滑提示面板的关闭
				if(model.isShowMenuTipsUI){
					model.isShowMenuTipsUI = false;
					dispatcher.Dispatch("UIController_MenuTipsUIShow", false);
				}
            }
         
        }
	}

	//移动小球
	public void MoveBall(){
		// The offset is measured from the press point and added to the ball's current position
		// every frame. So holding the pointer still, but away from that point, keeps the ball
		// drifting, and the drift is faster the farther away the pointer is.
		Vector3 offsetPos = Camera.main.ScreenToWorldPoint (Input.mousePosition) - lastMousePosition;
		//关闭Y轴方向上的移动
		offsetPos.y = 0;

        // Lazy lookup for when InitTarGetBall found no line. The line starts hidden.
        if (ballLine == null)
        {
            ballLine = GameObject.FindGameObjectWithTag("CanvasGame").transform.Find("BallLine");
            ballLine.gameObject.SetActive(false);
        }
		// Both references exist only after CreatBall. Before that, dragging does nothing.
		if (creatBall && creatRbody) {
			//计算最终要移动的坐标
			Vector3 posPos = creatBall.transform.position + offsetPos * (float)this.GameOptions.BallMoveCoefficient;
			//当未发射的时候
			if(!creatBall.transform.Find("Ball_Gem_0").GetComponent<Ball>().isFire && posPos.x > -1.9f && posPos.x < 1.9f){
				// The move is applied only while the ball is unfired and the target x is strictly
				// inside ±1.9. A step that would cross the wall is skipped as a whole, not
				// clamped.
				creatRbody.MovePosition (posPos);
                
                // The aiming line appears only when firing is allowed, although the ball can still
                // be moved during a victory fall.
                if (isCanVictoryFall)
                {
                    ballLine.gameObject.SetActive(true);
                }

                // The line copies only the ball's x and keeps its own y and z.
                Vector3 line_Pos = new Vector3(posPos.x, ballLine.position.y, ballLine.position.z);
                ballLine.position = line_Pos;
            }

		}
	}
	
	
	//开始发射
	public void StartFire(){
		// Turns the floating aiming ball into a falling physics ball.
		if (creatRbody && creatBall) {
			//Ball
			Transform ballTransform = creatBall.transform.Find("Ball_Gem_0");
			Ball ballScript = ballTransform.GetComponent<Ball> ();
			// Only an unfired ball that allows firing is launched. A second release on an already
			// fired ball skips straight to the timer below.
			if (ballScript.isFire == false && ballScript.isCanFire) {
				// Enabling gravity and making both colliders solid undoes the trigger setup from
				// CreatBall, so the ball now collides with the pile.
				ballScript.isFire = true;
				creatRbody.WakeUp ();
				creatRbody.useGravity = true;
				ballTransform.GetComponent<MeshCollider> ().isTrigger = false;
				ballTransform.GetComponent<SphereCollider> ().isTrigger = false;
				
				// Firing a bomb or random ball uses up one of the matching props, and the menu is
				// told to refresh the count.
				if (ballScript.buffType == BuffTypeEnum.weightBuffType) {

					model.AddPropBall_Bomb(-1);//改变道具数量
					//通知刷新UI数据
					dispatcher.Dispatch ("Menu_ResetBombData");
					
				} else if (ballScript.buffType == BuffTypeEnum.randomBuffType) {
					
					model.AddPropBall_Fuse(-1);//改变道具数量
					//通知刷新UI数据
					dispatcher.Dispatch ("Menu_ResetRandomBallData");
					
				}
			}

			// Restarts the 2-second fallback. If no unfired ball exists by then, a new aiming ball
			// is spawned. Repeated fires keep only the latest timer.
			if (IsInvoking ("CheckCreatBall")) {
				CancelInvoke ("CheckCreatBall");
			}
			Invoke ("CheckCreatBall", 2.0f);
		}
	}

	/// <summary>
	/// Checks for game over first. It then debounces FireBallCallBack by 0.1 s, so a burst of calls
	/// runs the callback only once.
	/// </summary>
	public void FireBallComplete(){
		//检测游戏是否失败
		if(IsGameOver()){
			OnGameOver();
		}
		
		if (IsInvoking ("FireBallCallBack")) {
			CancelInvoke ("FireBallCallBack");
		}
		Invoke ("FireBallCallBack",0.1f);
	}

	/// <summary>
	/// Spawns a new aiming ball only when no unfired ball remains. It then saves the board, unless
	/// saving is blocked during a victory fall.
	/// </summary>
	private void FireBallCallBack(){

		//当小球全部发射的时候生成新的小球
		if(ISCreatBall()){
			CreatBall();
		}

		if(isCanSaveBallsPos){//当游戏是胜利的掉落中的时候，禁止写存档
			//存储球
			SaveCurBalls();
		}
	}
	///清空未发射的小球
	private void ClearCreatBall(){
		// Destroys every unfired ball, so at most one aiming ball exists after CreatBall.
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		//当小球自由落体的时候。销毁掉未发射的小球
		for(int i = 0;i<gameSpart.transform.childCount;i++){
			Transform childTransform = gameSpart.transform.GetChild(i);
			Transform ballTransform = childTransform.transform.Find ("Ball_Gem_0");
            if (ballTransform)
            {
                Ball ballScript = ballTransform.GetComponent<Ball>();
                if (ballScript)
                {
                    if (!ballScript.isFire)
                    {
                        Destroy(childTransform.gameObject);
                    }
                }
            }
		}
	}

	/// <summary>
	/// Spawns the aiming ball: it removes the old unfired ones, instantiates the prefab at local
	/// (0, 305, 0), picks a random start power for the mission, and configures physics by buff
	/// type.
	/// </summary>
	public void CreatBall(int buffType = 0){

		//清空已经存在的小球
		ClearCreatBall ();
		
		//Creat
		Vector3 createPos = new Vector3 (0, 305.0f, 0);
		creatBall = Instantiate (_prefab, createPos, Quaternion.identity) as GameObject;
		creatBall.transform.SetParent(GameObject.FindGameObjectWithTag("GameSpart").transform);
		creatBall.transform.localPosition= createPos;
		creatBall.transform.localScale = new Vector3 (1, 1, 1);
		
		//Ball
		Transform cBallTransform = creatBall.transform.Find("Ball_Gem_0");
		creatRbody = cBallTransform.GetComponent<Rigidbody> ();


		//初始化任务
		int startPowNum = GameDefManager.INSTANCE.RandomMissionStartBall(model.GetMission());


		// isDispatch stays true on aiming balls. UpdateBallState never freezes a ball with this
		// flag.
		Ball ballScript = UpdataBallPower (creatBall, startPowNum, buffType,false);
		ballScript.isFire = false;
		ballScript.buffType = buffType;
		ballScript.isDispatch = true;
		
		// Size and mass both scale with the mission's ratio for this power. For example, a ratio
		// of 0.8 gives a scale of 0.8 and a mass of 0.8 × ballMass.
		float ran = missionDef.GetBallSizeRatio(startPowNum);
		cBallTransform.localScale = new Vector3(ran,ran,ran);
		cBallTransform.GetComponent<Rigidbody>().mass = view.ballMass * ran;
		// No gravity and trigger colliders let the aiming ball hang and pass through the pile
		// until StartFire.
		cBallTransform.GetComponent<Rigidbody>().useGravity = false;
		cBallTransform.GetComponent<MeshCollider> ().isTrigger = true;
		cBallTransform.GetComponent<SphereCollider> ().isTrigger = true;

		if(buffType == BuffTypeEnum.noBuff){
			BallSkinUpdate(cBallTransform);
		}else{
			BallSkinUpdate(cBallTransform,buffBallMesh);
		}
		// A bomb ignores its power's size: it is half scale and has 5000 × ballMass, so it pushes
		// through the pile.
		if (buffType == BuffTypeEnum.weightBuffType) {
			ran = 1;
			cBallTransform.GetComponent<Rigidbody>().mass = view.ballMass * 5000.0f;
			cBallTransform.localScale = new Vector3(ran,ran,ran)*0.5f;
		} else if(buffType == BuffTypeEnum.randomBuffType){
			ran = 1;
			cBallTransform.GetComponent<Rigidbody>().mass = view.ballMass * ran;
			cBallTransform.localScale = new Vector3(ran,ran,ran)*0.5f;
			creatBall.transform.Find("Ball_Gem_0").Find("LightCon").gameObject.SetActive(false);
			StartRandomRotate(creatBall);

			
		}
		// Sleeps the body so that the first drag starts from rest.
		cBallTransform.GetComponent<Rigidbody> ().Sleep ();

		// Ad pacing. With the option set to 10, every tenth spawn since the last reset shows an
		// interstitial ad.
		creatBallNum++;
		if(creatBallNum >= GameDefManager.INSTANCE.GetGameOptionInt(1407)){
			ToponAdManager.Instance.ShowInterstitialAd(EventSource.CreatBallAD);
			creatBallNum = 0;
		}

	}
	
	///检测是否要创建新的准星小球
	private void CheckCreatBall(){
		if(ISCreatBall()){
			CreatBall();
		}
	}
	private void  OnClearCreatBallNum(){
		creatBallNum = 0;
	}
	
	//判断是否应该生成新的准头小球
	private bool ISCreatBall(){		
		// True when no unfired ball exists. An empty container also gives true.
		bool isCreatBall = true;
		
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		for(int i = 0;i<gameSpart.transform.childCount;i++){
			Transform gameSpartTran = gameSpart.transform.GetChild(i).transform.Find("Ball_Gem_0");
			if(gameSpartTran){
				Ball cBallScript = gameSpartTran.GetComponent<Ball>();
				if(cBallScript && !cBallScript.isFire){
					isCreatBall = false;
					break;
				}
			}
			
		}


		return isCreatBall;
	}
	
	/// <summary>
	/// Awards the score and experience defined for the merged power. A power with no definition
	/// awards zero for both.
	/// </summary>
	public void UpdateCurScore(int powerNum){
		
		
		BallDef ballDef = GameDefManager.INSTANCE.GetBallDef (powerNum);
		int score = 0;
		int curExp = 0;

		if (ballDef!=null) {
			score = ballDef.RewardScore;
			curExp = ballDef.RewardExp;
		}
		//小球score计算
		UpdateCurExp(curExp);
		
		// Goal check. With GoalBallId 10, a merge reporting power 9 gives 9 + 1 >= 10, so the top
		// ball is destroyed 0.5 s later and the key box icon flies.
		if (powerNum+1 >= missionDef.GoalBallId) {
			Invoke("DestroyHeightestBall",0.5f);

			dispatcher.Dispatch("Menu_FlyKeyBoxIcon");
		}		

		model.AddScore(score);
		dispatcher.Dispatch ("Menu_UpdateCurScore", model.GetScore());
		
		// The best score is raised only when it is strictly exceeded.
		if (model.GetScore() > model.GetHighestScore()) {
			model.SetHighestScore(model.GetScore());
			dispatcher.Dispatch ("Menu_UpdateBestScore", model.GetHighestScore());
		}
	}
	
	
	//目标球生成
	public void UpdateMaxBall(GameObject ballObj){
		// Replays the merge animation at the ball's current power. isMerge true triggers the
		// grow-shrink tween.
		int maxPowerNum = ballObj.transform.Find ("Ball_Gem_0").GetComponent<Ball> ().powerNum;
		UpdataBallPower (ballObj, maxPowerNum, 0, true);
		
		//如果检测到连击 ，则关闭连击检测，开启延后检测连击计算定时器
		if (IsInvoking ("CheckBatter")) {
			CancelInvoke ("CheckBatter");
			batterNum++;
		}
		Invoke ("CheckBatter", 1.1f);

		// Reaching the goal saves the board with the dropping flag, blocks later saves, keeps the
		// winning ball and resets the spawn counter.
		if (maxPowerNum >= missionDef.GoalBallId) {
			//存储球
			SaveCurBalls(true);
			isCanSaveBallsPos = false;
			maxBallObj = ballObj;//暂存最大的球 救命用的
			creatBallNum = 0;//道具清楚计数清0(自己增加计数)
			// The mission advances only on the first goal merge, until OnVictoryComplete clears
			// isPlayClearance.
			if(!isPlayClearance){
				isCanVictoryFall = false;//不能进行发射
				//判断是不是满级
				if (model.GetMission() >= GameDefManager.INSTANCE.GetAllMissionDefList().Count) {
					model.SetMission(1);
					this.SaveCurBalls(false);
					model.SetCurExp(0);
					model.SetScore(0);
					isMaxLevelToFirst = true;
				} else {
					
					model.AddMission(1);
					isMaxLevelToFirst = false;

				}
				// Reloads the definition so that spawns, sizes and goal checks from here on use
				// the new mission.
				missionDef = GameDefManager.INSTANCE.GetMissionDef(model.GetMission());
				model.SetTargetPow(missionDef.GoalBallId);
			}
			
			isPlayClearance = true;
			
			// Clears the small fired balls as part of the clearance.
			DestroyMinBall();

		}

	}
	
	//计算经验
	public void UpdateCurExp(float addExp){
		// Level-up needs experience strictly above the cap, and the surplus is dropped. With a cap
		// of 100, 95 + 10 = 105 levels up and resets to 0, while 90 + 10 = 100 does not level up.
		model.AddCurExp(addExp);

		if (model.GetCurExp() > model.curLevelMaxExp) {
			model.SetCurExp (0f);
            model.AddLevel(1);
            dispatcher.Dispatch ("Menu_UpdateLevelShow", model.GetLevel());
			LevelUp();
		}
	}
	
	//升级
	private void LevelUp(){
		// A level with no definition falls back to level 1's cap, so the cap is never read from
		// null.
		PlayerLevelDef playerLevelData = GameDefManager.INSTANCE.GetPlayerLevelDef (model.GetLevel());
		if (playerLevelData == null) {
			playerLevelData = GameDefManager.INSTANCE.GetPlayerLevelDef (1);
		}
		
		model.curLevelMaxExp = playerLevelData.LevelUpExp;
		creatBallNum = 0;//升级清楚辅助道具的计数
		//开启升级界面	
		dispatcher.Dispatch ("Menu_MoveToOtherScreen", new UICommandData(UIName.LevleUPUI, true));

	}
	
	//保存当前界面上所有小球的数据
	public void SaveCurBalls(bool isDroping = false){
		// The dropping flag tells CheckNowAllBalls, on the next load, that a goal was reached
		// before the save.
		if(isDroping){
			model.SetIsDroping (true);
			Debug.Log("存了掉落中");
		}else{
			model.SetIsDroping (false);
			Debug.Log("清掉掉落中");
		}
		
		// Each saved ball is "cx:cy:cz:power:bx:by:bz;". The first three values are the
		// container's local position and the last three are the inner ball's local position, for
		// example "0.5:2:0:3:0.1:-0.2:0;".
		string str = "";
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		//碰撞体
        for (int i = 0; i < gameSpart.transform.childCount; i++)
        {
            Transform childTransform = gameSpart.transform.GetChild(i);
            Transform ballTransform = childTransform.transform.Find("Ball_Gem_0");
            if (ballTransform)
            {
                Ball ballScript = ballTransform.GetComponent<Ball>();
                if (ballScript)
                {
                    // A ball of power 0 is being cleared and goes at the frame's end: it is not saved.
                    if (ballScript.isFire && ballScript.powerNum > 0)
                    {
                        str = str + childTransform.localPosition.x + ":" + childTransform.localPosition.y + ":" + childTransform.localPosition.z + ":";
                        str = str + ballTransform.GetComponent<Ball>().powerNum + ":";
                        str = str + ballTransform.localPosition.x + ":" + ballTransform.localPosition.y + ":" + ballTransform.localPosition.z;
                        if (i < gameSpart.transform.childCount)
                        {
                            str += ";";
                        }
                    }
                }
            }
        }

		// An empty string is stored when no fired ball qualifies.
		model.SetCurBallsInfo (str);
     
		Debug.Log("str  " + str);
	}
    //加载当前存下来所有小球的数据
	public void LoadBalls(){     

		// Rebuilds the board from the saved string. The trailing separator produces an empty last
		// entry, which the check below skips.
		string strInfo = model.GetCurBallsInfo();
		string[] allBallsStrList = strInfo.Split (';');
		
		Debug.Log("LoadBalls  " + strInfo);
		if (_prefab == null) {
			//加载小球预设
			_prefab = Util.GetObjPrefabs("Ball", "MyPrefabs/Ball/Ball");
		}
		
		foreach (string ballInfo in allBallsStrList) {
			if (ballInfo!= "") {
				string[] oneBallStrList = ballInfo.Split (':');
				// Used only for the log line.
				string posAndPower = oneBallStrList [0] + " " + oneBallStrList [1] + " " + oneBallStrList [3];
				Debug.Log("LoadBalls  i:"+ballInfo+"=="+posAndPower);
				// Fields 0–2 are the container position, 3 is the power, and 4–6 are the inner
				// position, in the order SaveCurBalls writes them.
				CreatSaveBall(Convert.ToSingle(oneBallStrList [0]), Convert.ToSingle(oneBallStrList [1]),Convert.ToSingle(oneBallStrList [2]),Convert.ToInt32(oneBallStrList [3]),Convert.ToSingle(oneBallStrList [4]), Convert.ToSingle(oneBallStrList [5]), Convert.ToSingle(oneBallStrList [6]));
			}
		}

		// The rebuilt balls sleep until this runs 0.5 s later and wakes them all.
		Invoke("RestBallState",0.5f);
	}

	private void  RestBallState(){
		UpdateBallState (true);
	}
	
	//游戏还原
	public void CreatSaveBall(float px, float py, float pz, int powNum, float xx, float yy, float zz ){
		// Only powers below the current goal are rebuilt, so a saved goal ball is not restored.
		if (powNum < missionDef.GoalBallId) {
			//crearteBall
			Vector3 createPos = new Vector3 (px, py, 0f);
			GameObject newBall = Instantiate (_prefab, createPos, Quaternion.identity) as GameObject;
			newBall.transform.SetParent(GameObject.FindGameObjectWithTag("GameSpart").transform);
			newBall.transform.localPosition= createPos;
			newBall.transform.localScale = new Vector3 (1, 1, 1);
			
			//Ball
			Transform ballTransform = newBall.transform.Find("Ball_Gem_0");
			Ball ballScript = UpdataBallPower (newBall, powNum);
			// Restored balls count as fired, and isDispatch false lets UpdateBallState freeze them
			// near a merge.
			ballScript.isFire = true;
			ballScript.isDispatch = false;

			float ran = missionDef.GetBallSizeRatio(powNum);
			ballTransform.localScale = new Vector3(ran,ran,ran);
			ballTransform.GetComponent<Rigidbody>().mass = view.ballMass * ran;
			ballTransform.GetComponent<Rigidbody>().useGravity = true;
			ballTransform.GetComponent<Rigidbody> ().Sleep ();
			// The inner ball gets back its saved x and y, with z forced to 0.
			newBall.transform.Find("Ball_Gem_0").localPosition = new Vector3 (xx, yy, 0);
			
			BallSkinUpdate(ballTransform);
		}
	}
	
	//更新小球的等级
	public Ball UpdataBallPower(GameObject gameObj,int powNum,int buffType = 0,bool isMerge = false){
		Transform cTransform = gameObj.transform.Find ("Ball_Gem_0");
		Ball ballScript = cTransform.GetComponent<Ball> ();
		
		if (ballScript) {
			
			float ran = missionDef.GetBallSizeRatio(powNum);
			
			// Merge path: the target scale is stored, the ball is pushed 1 unit back in z, nearby
			// balls are frozen, and the ball grows to 2.5× over 0.1 s. OnBallScale then shrinks it
			// back to the stored scale. With a ratio of 0.8, it goes 0.8 → 2.0 → 0.8.
			if(isMerge){
				ballScript.scaleNum = ran;
				cTransform.position = new Vector3(cTransform.position.x,cTransform.position.y,cTransform.position.z-1.0f);
				cTransform.GetComponent<Rigidbody>().isKinematic = false;
				UpdateBallState(false,cTransform.gameObject);
				iTween.ScaleTo(cTransform.gameObject, iTween.Hash("scale", new Vector3(ran, ran, ran)*2.5f, "time", 0.1f,"oncomplete","OnBallScale","oncompleteparams", gameObj,"oncompletetarget", this.gameObject));
				
				// A merged ball always takes the current skin mesh, even if it started as a buff
				// ball.
				if(cTransform.GetComponent<MeshFilter>().mesh != curMesh){
					cTransform.GetComponent<MeshFilter>().mesh = curMesh;
					cTransform.GetComponent<MeshCollider>().sharedMesh = curMesh;
				}
			}else{
				cTransform.localScale = new Vector3(ran,ran,ran);
			}
			cTransform.GetComponent<Rigidbody>().mass = view.ballMass * ran;
			ballScript.powerNum = powNum;
			// Overwrites the buff type with the argument, which is 0 on the merge path.
			ballScript.buffType = buffType;
			ballScript.UpdatePowner();
		}
		return ballScript;
	}
	
	private void OnBallScale(GameObject gameObj){
		Transform cTransform = gameObj.transform.Find ("Ball_Gem_0");
		// Reads the scale stored by UpdataBallPower, so it must run after that method has set
		// scaleNum.
		float ball_Scale = cTransform.GetComponent<Ball>().scaleNum;
		iTween.ScaleTo(cTransform.gameObject, iTween.Hash("scale", new Vector3(ball_Scale,ball_Scale,ball_Scale), "time", 0.1f,"oncomplete","OnBallScaleComplete","oncompleteparams", gameObj,"oncompletetarget", this.gameObject));
	}
	
	private void OnBallScaleComplete(GameObject gameObj){
		Transform cTransform = gameObj.transform.Find ("Ball_Gem_0");
				
		cTransform.GetComponent<Rigidbody>().isKinematic = false;
		cTransform.GetComponent<SphereCollider>().isTrigger = false;
		// Undoes the 1-unit z shift made before the tween, and then zeroes local z.
		cTransform.position = new Vector3(cTransform.position.x,cTransform.position.y,cTransform.position.z+1.0f);
		Vector3 localPos = cTransform.GetComponent<RectTransform>().localPosition;
		cTransform.GetComponent<RectTransform>().localPosition = new Vector3 (localPos.x, localPos.y, 0f);
		// Wakes and unfreezes every ball once the merge animation ends.
		UpdateBallState(true);
	}
	
	/// <summary>
	/// With isMerge true, every ball is woken and unfrozen. With false, non-dispatch balls within
	/// 1.6 units of mergeObj are frozen. If mergeObj is null, the distance stays 0, so every
	/// non-dispatch ball is frozen.
	/// </summary>
	public void UpdateBallState(bool isMerge,GameObject mergeObj = null){
		
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		//碰撞体
        for (int i = 0; i < gameSpart.transform.childCount; i++)
        {
            Transform childTransform = gameSpart.transform.GetChild(i);
            Transform ballTransform = childTransform.transform.Find("Ball_Gem_0");
            if (ballTransform)
            {
                Ball ballScript = ballTransform.GetComponent<Ball>();
                Rigidbody ballRigibody = ballTransform.GetComponent<Rigidbody>();
                if (isMerge)
                {
                    ballRigibody.WakeUp();
                    ballRigibody.isKinematic = false;
                }
                else
                {
                    float dis = 0;
                    if (mergeObj)
                    {
                        dis = Vector3.Distance(mergeObj.GetComponent<Ball>().gameObject.transform.position, ballScript.gameObject.transform.position);
                    }
                    if (dis < 1.6f && !ballScript.isDispatch)
                    {
                        ballRigibody.Sleep();
                        ballRigibody.isKinematic = true;
                    }
                }
            }
        }
    }

	private void OnUseBomb(){
		Debug.Log("使用炸弹");
		// Both props spawn a special aiming ball, which replaces any unfired ball already present.
		CreatBall (BuffTypeEnum.weightBuffType);
	}
	private void OnUseRandomBall(){
		Debug.Log("使用随机球");
		CreatBall (BuffTypeEnum.randomBuffType);
	}
	
	/// <summary>
	/// Loads the new skin mesh and applies it to every plain ball in play, along with its light
	/// circle. Buff balls keep the buff mesh.
	/// </summary>
	private void ChangeBallSkin(IEvent evt){
		Debug.Log("游戏中更换小球皮肤:" + evt.data);
		string skinName = evt.data as string;
		string path = "Mesh/Mesh/" + skinName;
		
		curBallSkin = skinName;//保存当前的皮肤
		curMesh = Util.GetGameBallMesh (skinName, path);
		
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		for(int i = 0;i<gameSpart.transform.childCount;i++){
			Transform ballTransform = gameSpart.transform.GetChild(i).transform.Find("Ball_Gem_0");
			Ball ballScript = ballTransform.GetComponent<Ball>();
			if (ballTransform && ballScript.buffType == BuffTypeEnum.noBuff) {
				
				ballTransform.GetComponent<MeshFilter> ().mesh = curMesh;
				ballTransform.GetComponent<MeshCollider> ().sharedMesh = curMesh;
				//换光圈
				ballTransform.GetComponent<Ball> ().SetBallLightCircle ();
			}
		}
	}
	
	//更新小球皮肤
	private void BallSkinUpdate(Transform bTransform,Mesh mesh = null){
		// Nothing changes when curMesh is not loaded, even if a custom mesh is passed.
		if (bTransform && curMesh) {
			
			//用自定义参数的皮肤
			if(mesh != null){
				bTransform.GetComponent<MeshFilter>().mesh = mesh;
				bTransform.GetComponent<MeshCollider>().sharedMesh = mesh;
				return ;
			}
			bTransform.GetComponent<MeshFilter>().mesh = curMesh;
			bTransform.GetComponent<MeshCollider>().sharedMesh = curMesh;
			
		}
	}
	
	//游戏结束
	public void OnGameOver(){
		Debug.Log ("GameOver 。。。。");
		// True marks the death path for the over screen, the opposite of GameOnReset.
		model.isGameOverToOverUI = true;
		dispatcher.Dispatch ("Menu_MoveToOtherScreen", new UICommandData(UIName.OverUI,true));
	}
	
	//游戏胜利并且掉落动画播放完毕之后
	public void OnVictoryComplete(){
		
		// Runs after the victory fall ends: it re-enables firing and saving, ends the clearance,
		// spawns a new aiming ball and refreshes the key box icon.
		isCanVictoryFall = true;//可以进行发射
		isCanSaveBallsPos = true;//可以进行存档
		isPlayClearance = false;//不播放掉落
		CreatBall();
		CheckIsShowKeyBoxIcon();

		
	}

    /// <summary>
    /// 更换背景图片
    /// </summary>

    public void ReplaceBgSkin()
    {
        // Finds the purchased background whose ID matches the chosen one. It loads each sprite
        // from "MyImg/BgSkin/<Image>/<Image>_<suffix>" and stops after the first match. If nothing
        // matches, no sprite changes.
        for (int i = 0; i < model.skinData.buyBgSkinArr.Count; i++)
        {
            if (model.skinData.buyBgSkinArr[i].ID == model.GetChoiceBgSkin())
            {
                GetReplaceBgSkinLoadPath("LeftBgImage", "LeftBgImage", model.skinData.buyBgSkinArr[i]);
                GetReplaceBgSkinLoadPath("RightBgImage", "RightBgImage", model.skinData.buyBgSkinArr[i]);
                GetReplaceBgSkinLoadPath("LeftBgUp", "LeftBgLittle", model.skinData.buyBgSkinArr[i]);
                GetReplaceBgSkinLoadPath("RightBgUp", "RightBgLittle", model.skinData.buyBgSkinArr[i]);
                GetReplaceBgSkinLoadPath("RightBgDown", "RightBgLittle", model.skinData.buyBgSkinArr[i]);
                GetReplaceBgSkinLoadPath("LeftBgDown", "LeftBgLittle", model.skinData.buyBgSkinArr[i]);
                //顶部背景图片
                string SpriteAtlasName = "UpBgImg";
                string spritePath = "MyImg/BgSkin/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "_" + SpriteAtlasName;
                Sprite mySp = Util.GetSpritePrefabs(model.skinData.buyBgSkinArr[i].SkinDef.Image + SpriteAtlasName, spritePath);
                GameObject.FindGameObjectWithTag("CanvasBg").transform.Find("UpPassBg").GetComponent<Image>().sprite = mySp;
                GameObject.FindGameObjectWithTag("CanvasBg").transform.Find("UpPassBg").Find("PassWayValueBg").GetComponent<Image>().sprite = mySp;
                //下面背景图片
                SpriteAtlasName = "LeftUnder";
                spritePath = "MyImg/BgSkin/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "_" + SpriteAtlasName;
                mySp = Util.GetSpritePrefabs(model.skinData.buyBgSkinArr[i].SkinDef.Image + SpriteAtlasName, spritePath);
                GameObject.FindGameObjectWithTag("UnderLeft").transform.Find("WoodLeft").Find("UnderLeftImg").GetComponent<Image>().sprite = mySp;

                SpriteAtlasName = "RightUnder";
                spritePath = "MyImg/BgSkin/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "/" + model.skinData.buyBgSkinArr[i].SkinDef.Image + "_" + SpriteAtlasName;
                mySp = Util.GetSpritePrefabs(model.skinData.buyBgSkinArr[i].SkinDef.Image + SpriteAtlasName, spritePath);
                GameObject.FindGameObjectWithTag("UnderRight").transform.Find("WoodRight").Find("UnderRightImg").GetComponent<Image>().sprite = mySp;
                // Returns after the first match, so a duplicate ID later in the list is never
                // applied.
                return;
            }
        }
    }

    #region //更换背景图片Sprite加载路径
    /// <summary>
    /// objName is the child of CanvasBg/BgImage and loadName is the sprite suffix. This is why the
    /// Up and Down pieces on one side can share one sprite.
    /// </summary>
    private void GetReplaceBgSkinLoadPath(string objName, string loadName, BuyBgSkinData data)
    {
        string spritePath = "MyImg/BgSkin/" + data.SkinDef.Image + "/" + data.SkinDef.Image + "_" + loadName;
        Sprite mySp = Util.GetSpritePrefabs(data.SkinDef.Image + "_" + loadName, spritePath);
        GameObject.FindGameObjectWithTag("CanvasBg").transform.Find("BgImage").Find(objName).GetComponent<Image>().sprite = mySp;
    }
    #endregion
    //检查范围内的小球
    public void CheckRangeBall(GameObject mergeObj){

        if (mergeObj)
        {
            GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
            for (int i = 0; i < gameSpart.transform.childCount; i++)
            {
                //正在游戏进行的小球进行查找
                Transform cballTransform = gameSpart.transform.GetChild(i).transform.Find("Ball_Gem_0");
                if (cballTransform)
                {
                    Ball ballScripte = cballTransform.GetComponent<Ball>();
                    Ball mergeScript = mergeObj.GetComponent<Ball>();

                    if (ballScripte != mergeScript)
                    {
                        if ((mergeScript.powerNum == ballScripte.powerNum) && ballScripte.isFire && !ballScripte.isMerged && !ballScripte.isClearing && !ballScripte.isEnter && Vector3.Distance(mergeScript.gameObject.transform.position, ballScripte.gameObject.transform.position) <= 1.2f)
                        {
                            ballScripte.RangeMerge(mergeObj,true);//进行合成
                            return;//一次只能合成一个小球进行添加
                        }
                    }
                }
            }
        }
    }

	//连击 倒计时执行 
	private void CheckBatter(){
		Debug.Log("连击 ---》" + batterNum);
		if (batterNum >= 1) {
			totalbatterNum ++;
			OnBatter();
		}
		batterNum = 0;
		if(isCanSaveBallsPos){
		//存储球
			SaveCurBalls();
		}
	}
	//连击事件
	private void OnBatter(){
		// Stores the running combo total on the model. The RemoveBall gift is dispatched at most
		// once per cooldown period.
		if (totalbatterNum >= 1) {
			Debug.Log ("连击总数：" + totalbatterNum);
			model.redGift_RemoveBall_OnBatterNum = totalbatterNum;

			if (RedGiftState_RemoveBall_CD_IsOpen) {
				dispatcher.Dispatch ("UIController_GetRedGiftReceiveInfo", RedGiftState.RemoveBall);
				RedGiftState_RemoveBall_CD_IsOpen = false;
				Invoke ("Check_RedGiftState_RemoveBall_CD_IsOpen", RedGiftState_RemoveBall_CD_Time);
			}

		}
		
	
	}

	/// <summary>
	/// Reopens the gift window when the cooldown timer fires.
	/// </summary>
	private void Check_RedGiftState_RemoveBall_CD_IsOpen(){
		if (!RedGiftState_RemoveBall_CD_IsOpen) {
			RedGiftState_RemoveBall_CD_IsOpen = true;
		}
	}

	private void OnClearBatterNum(){
		totalbatterNum = 0;
		Debug.Log ("连击总数：" + totalbatterNum);
	}
	
	//游戏检测是否失败
	public bool IsGameOver(){
		
		bool isGameOver = true;

		GameObject checkLayer = GameObject.FindGameObjectWithTag("CheckLayer");
		if (checkLayer) {
			for(int i = 0;i < checkLayer.transform.childCount;i++){
				Transform checkPoint = checkLayer.transform.GetChild(i);
				if(checkPoint && !checkPoint.GetComponent<CheckPointScript>().isInCheck){
					isGameOver = false;
				}
			}
		} else {
			isGameOver = false;
		}

		return isGameOver;
	}
	
	//修改机率随机球的效果(修改动画的旋转速度和方向)
	public void StartRandomRotate(GameObject obj){
		// Copies the rotation clip from this mediator's own Ball_Gem_0 child, so that child must
		// exist with an Animation component that holds "ball_RandomRotate".
		if(obj.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip.name != "ball_RandomRotate"){
			obj.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip = this.gameObject.transform.Find("Ball_Gem_0").GetComponent<Animation>().GetClip("ball_RandomRotate");
		}
		obj.transform.Find("Ball_Gem_0").GetComponent<Animation>().clip.wrapMode = WrapMode.Loop;
		obj.transform.Find("Ball_Gem_0").GetComponent<Animation>().Play();
	}
	
	//复活添加一个碰撞体上写一个力
	public void AddFouscBall(){
		GameObject gameSpart = GameObject.FindGameObjectWithTag("GameSpart");
		for (int i = 0; i < gameSpart.transform.childCount; i++) {
			Transform gameSpartTran = gameSpart.transform.GetChild (i).transform.Find ("Ball_Gem_0");
            if (gameSpartTran)
            {
                Ball cBallScript = gameSpartTran.GetComponent<Ball>();
                if (cBallScript != null && cBallScript.isFire)
                {
                    gameSpartTran.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(50, 150), 0);
                }
            }
        }
	}

	private void ChangeGlobalLight(){
		view.ChangeGlobalLight ();
	}
	
	/// <summary>
	/// After a goal, every fired ball at or below the mission's minimum creatable power plays its
	/// death handler.
	/// </summary>
	private void DestroyMinBall(){
		GameObject gameSpart  = GameObject.FindGameObjectWithTag ("GameSpart");
		for (int i = 0; i < gameSpart.transform.childCount; i++) {
			Ball cBallScript = gameSpart.transform.GetChild (i).transform.Find ("Ball_Gem_0").GetComponent<Ball> ();
			int minCreatPower = missionDef.GetMinCreatBall ();
			if(cBallScript.isFire && cBallScript.powerNum <= minCreatPower){
				cBallScript.DieHandler();
			}	
		}

	}

	private void CheckIsShowKeyBoxIcon(){
		// The key box icon is shown when the level count lies within [ShowKeyLevelMix,
		// ShowKeyLevelMax], both ends included.
		dispatcher.Dispatch(Application.Menu_ShowKeyBoxIcon, model.GetKeyBoxLevelNumCount() >= GameOptions.ShowKeyLevelMix && model.GetKeyBoxLevelNumCount() <= GameOptions.ShowKeyLevelMax);
	}
	
	
	//清空场景内的小球
	public void ClearAllBall(){
		
		// Walks the children backwards and clears every fired ball except the stored goal ball.
		// When no goal ball is stored, all fired balls are cleared.
		GameObject gameSpart = GameObject.FindGameObjectWithTag ("GameSpart");

		for (int i = gameSpart.transform.childCount - 1; i >= 0; i--) {
			Transform childTransform = gameSpart.transform.GetChild(i);
			if(childTransform != null && childTransform.transform.Find("Ball_Gem_0") != null ){
				Ball cBallScript = childTransform.transform.Find ("Ball_Gem_0").GetComponent<Ball>();
				if(cBallScript && cBallScript.isFire){
					
					if(maxBallObj){
						//存储的球->当不包含
						if(maxBallObj != childTransform.gameObject){
							cBallScript.ClearBall();
						}
					}else{
						//当不包含存储的球
						cBallScript.ClearBall();
					}
					
					
				}	
			}
		}

	}
	//游戏中重置经验和积分
	public void ClrarData(){
		// Zeroes experience and score and refreshes the score display. Mission and level are left
		// unchanged.
		model.SetCurExp(0);
		model.SetScore(0);
		dispatcher.Dispatch ("Menu_UpdateCurScore", model.GetScore());
	}

}
