/*
 * Runs the game scene's target ball and the animation that merges the highest ball into it.
 * InitTarGetBall caches the target ball and the three camera lights, paints the target from
 * per-power skin lists and applies skin lighting, so InitBallData must fill ballColors before it
 * runs. DestroyHightestBall freezes a ball's physics and raises isMoveDestroyBall. Update then
 * moves that ball toward the target each frame. On arrival it chains Invoke calls: Fuse, then
 * DestroyDestroyBall, then VictoryFallStart, then DestroyTargetBall.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

/// <summary>
/// View for the game scene
/// </summary>
public class GameView : View {
	/// <summary>
	/// Set by Init, and VictoryFallStart reads it, so Init must run before the victory sequence.
	/// </summary>
	private GameObject scriptsController;

	/// <summary>
	/// This list and ballColors are indexed by power number minus one, so power 1 reads index 0;
	/// ballColorMeshSkins is indexed by a ball def's meshImg minus one.
	/// </summary>
	public List<Texture2D> ballSkins;
	public List<Texture2D> ballColorMeshSkins;
	public List<Texture2D> buffBallSkins;
	public List<Color> ballColors;
	/// <summary>
	/// Each entry is passed to the matching ScreenManager scaling call by the three ScaleAdaptation
	/// methods.
	/// </summary>
	public List<GameObject> scaleAdaptationList;
	public List<GameObject> scaleAdaptation_Height_List;
	public List<GameObject> scaleAdaptation_X_List;
	private GameObject targetBall;
	public float ballMass = 10f;
	private GameObject destroyBall;
	/// <summary>
	/// Start distance of the move, used in Update as the speed per second, so the approach takes
	/// roughly one second whatever the distance; for example, 200 units moves at 200 units per
	/// second.
	/// </summary>
	private float destroyDis;
	/// <summary>
	/// Polled by Update and cleared once the ball arrives, so Fuse is scheduled only once per move.
	/// </summary>
	private bool isMoveDestroyBall;
	/// <summary>
	/// Cached by InitTarGetBall and used by ChangeGlobalLight, so ChangeGlobalLight needs
	/// InitTarGetBall to have run first.
	/// </summary>
	private GameObject lightForward;
	private GameObject lightLeftUp;
	private GameObject lightRightDown;
	[Inject]
	public IEventDispatcher dispatcher{ get; set;}

	[Inject]
	public GameOptions GameOptions {
		get;
		set;
	}
	[Inject]
	public Model model {
		get;
		set;
	}

	[Inject]
	public GameDefManager GameDefManager {
		get;
		set;
	}
	internal void Init(){
		scriptsController = GameObject.FindGameObjectWithTag ("ScriptsController");
	}
	/// <summary>
	/// powerNum is 1-based; 0 gives index -1 and throws. Material 1 gets the skin texture, and
	/// material 0 gets the color and the mesh texture.
	/// </summary>
	internal void InitTarGetBall(int powerNum){
		targetBall = GameObject.FindGameObjectWithTag ("CanvasGame").transform.Find ("TargetBallCon").Find("TargetBall").gameObject;
		lightForward =  GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("ForwardLight").gameObject;
		lightLeftUp = GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("LeftUpLight").gameObject;
		lightRightDown = GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("RightDownLight").gameObject;

		targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [1].mainTexture = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballSkins[powerNum-1];
		Color color = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballColors[powerNum-1];
		targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [0].SetColor("_Color" , color);

		// The ball def's meshImg picks the mesh texture, so meshImg 3 reads ballColorMeshSkins[2].
		var meshImg = GameDefManager.INSTANCE.GetBallDef (powerNum).meshImg;
		targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [0].mainTexture = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballColorMeshSkins[meshImg-1];

		Util.ChangeLightCircle (targetBall.transform.Find ("Ball_CorrectUvs_0").gameObject, "Ball_CorrectUvs");
		// InitTargetLight sets the lights under TargetLightCon from GameOptions.DefaultBallSkin,
		// while ChangeGlobalLight sets the cached camera lights from the model's chosen skin.
		InitTargetLight ();
		ChangeGlobalLight ();
	}

	/// <summary>
	/// Builds one color per ball def by reading def ids 1 to Count as hex with a '#' prefix. The
	/// color is added even if parsing fails, which keeps the indexes in line with the power
	/// numbers.
	/// </summary>
	internal void InitBallData(){
		ballColors =  new List<Color> ();
		for (int i = 0; i < GameDefManager.GetBallDefList ().Count; i++) {
			Color color;
			ColorUtility.TryParseHtmlString ("#" + GameDefManager.GetBallDef (i+1).meshColor, out color);
			ballColors.Add(color);
		}

	}
	/// <summary>
	/// The default -1 leaves the target ball's look unchanged; any other value repaints it the same
	/// way InitTarGetBall does.
	/// </summary>
	internal void DestroyHightestBall(GameObject obj,int powerNumcur = -1){
		if (powerNumcur!=-1) {
			targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [1].mainTexture = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballSkins[powerNumcur-1];
			Color color = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballColors[powerNumcur-1];
			targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [0].SetColor("_Color" , color);

			targetBall.transform.Find ("Ball_CorrectUvs_0").GetComponent<MeshRenderer> ().materials [0].mainTexture = GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().view.ballColorMeshSkins[GameDefManager.GetBallDef(powerNumcur).meshImg-1];
		}
		// The ball becomes kinematic, weightless, gravity-free and a trigger, so physics no longer
		// pushes it while the script moves it.
		obj.transform.Find ("Ball_Gem_0").GetComponent<Rigidbody> ().isKinematic = true;
		obj.transform.Find ("Ball_Gem_0").GetComponent<Rigidbody> ().mass = 0;
		obj.transform.Find ("Ball_Gem_0").GetComponent<Rigidbody> ().useGravity = false;
		obj.transform.Find ("Ball_Gem_0").GetComponent<MeshCollider> ().isTrigger = true;
		destroyBall = obj;
		Vector3 destroyBallPoint = destroyBall.transform.localPosition;
		// The goal z places the child Ball_Gem_0's scaled offset on the target and then steps back
		// one scale unit; with target z 0, child z 0.5 and scale 100, that gives 0 - 50 - 100 =
		// -150.
		float ballPointz = targetBall.transform.localPosition.z - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.z * destroyBall.transform.localScale.z;
		ballPointz = ballPointz - destroyBall.transform.localScale.z;
		destroyBallPoint.z = ballPointz;
		// z is snapped to the goal at once, so destroyDis below measures only the remaining x and
		// y gap.
		destroyBall.transform.localPosition = destroyBallPoint;
		float ballPointX = targetBall.transform.localPosition.x - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.x * destroyBall.transform.localScale.x;
		float ballPointY = targetBall.transform.localPosition.y - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.y * destroyBall.transform.localScale.y;
		float ballPointZ = targetBall.transform.localPosition.z - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.z * destroyBall.transform.localScale.z;
		Vector3 ballResultPoint = new Vector3 (ballPointX, ballPointY, ballPointZ - destroyBall.transform.localScale.z);
		destroyDis = Vector3.Distance (destroyBall.transform.localPosition,ballResultPoint);

		// The rotation starts before the movement flag is raised.
		RotateSelf ();
		isMoveDestroyBall = true;
	}

	void Update(){
		if (isMoveDestroyBall) {
			// The goal is recomputed every frame, so the ball keeps following the target if the
			// target moves.
			float ballPointX = targetBall.transform.localPosition.x - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.x * destroyBall.transform.localScale.x;
			float ballPointY = targetBall.transform.localPosition.y - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.y * destroyBall.transform.localScale.y;
			float ballPointZ = targetBall.transform.localPosition.z - destroyBall.transform.Find ("Ball_Gem_0").transform.localPosition.z * destroyBall.transform.localScale.z;
			Vector3 ballResultPoint = new Vector3 (ballPointX, ballPointY, ballPointZ - destroyBall.transform.localScale.z);
			destroyBall.transform.localPosition = Vector3.MoveTowards (destroyBall.transform.localPosition,ballResultPoint,Time.deltaTime*destroyDis);
			// Arrival counts as being within 5 local units, not exactly on the goal.
			if (Vector3.Distance (destroyBall.transform.localPosition, ballResultPoint) < 5) {
				isMoveDestroyBall = false;
				Invoke ("Fuse", 0.5f);
			}
		}
	}

	/// <summary>
	/// Adds a FuseEffect if the ball lacks one, then starts the rotation only.
	/// </summary>
	private void RotateSelf(){
		if (destroyBall.gameObject.GetComponent<FuseEffect> ()) {
			destroyBall.gameObject.GetComponent<FuseEffect> ().StartOnlyRotate (0);
		} else {
			destroyBall.gameObject.AddComponent<FuseEffect> ();
			destroyBall.gameObject.GetComponent<FuseEffect> ().StartOnlyRotate (0);
		}
	}
	private void Fuse(){
		if (destroyBall.gameObject.GetComponent<FuseEffect> ()) {
			destroyBall.gameObject.GetComponent<FuseEffect> ().StartOnlySnow ();
		} else {
			destroyBall.gameObject.AddComponent<FuseEffect> ();
			destroyBall.gameObject.GetComponent<FuseEffect> ().StartOnlySnow ();
		}
		// Timing: arrival, then 0.5 s to Fuse, 0.5 s to this destroy, 0.2 s to the fall and 0.7 s
		// to removing the target.
		Invoke ("DestroyDestroyBall",0.5f);
	}
	private void DestroyDestroyBall(){
		// When the mediator flags isMaxLevelToFirst, it clears every ball and saves and resets its
		// data; otherwise only the merged ball is destroyed.
		if(GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().isMaxLevelToFirst){
			GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().ClearAllBall ();
			GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().SaveCurBalls (false);
			GameObject.FindGameObjectWithTag ("ScriptsController").GetComponent<GameMediator> ().ClrarData ();


		} else {
			Destroy (destroyBall);
		}
		Invoke ("VictoryFallStart",0.2f);
	}
	internal void VictoryFallStart(){
		scriptsController.GetComponent<VictoryFall> ().FallStart();
		// Turning kinematic off lets the target ball fall under physics for 0.7 s before it is
		// destroyed.
		targetBall.transform.Find("Ball_CorrectUvs_0").GetComponent<Rigidbody> ().isKinematic = false;
		Invoke ("DestroyTargetBall",0.7f);
	}
	private void DestroyTargetBall(){
		Destroy (targetBall);
	}


	internal void ScaleAdaptationList(){
		for (int i = 0; i < scaleAdaptationList.Count; i++) {
			ScreenManager.Instance.ScaleCon (scaleAdaptationList [i]);
		}
	}

	internal void ScaleAdaptationHeightList(){
		for (int i = 0; i < scaleAdaptation_Height_List.Count; i++) {
			ScreenManager.Instance.ScaleCon_Height (scaleAdaptation_Height_List [i]);
		}
	}
	internal void ScaleAdaptationList_x(){
		for (int i = 0; i < scaleAdaptation_X_List.Count; i++) {
			ScreenManager.Instance.ScaleCon_x (scaleAdaptation_X_List [i]);
		}
	}

	/// <summary>
	/// Each lightRotation string is read as "x,y,z" Euler degrees through Convert.ToSingle; a
	/// string with fewer than three parts throws.
	/// </summary>
	private void InitTargetLight(){
		SkinDef skinDef = GameDefManager.INSTANCE.GetSkinDefById (GameOptions.DefaultBallSkin);
		string[] strs = skinDef.lightRotation1.Split (',');
		GameObject forwardLight = GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("TargetLightCon").Find ("ForwardLight").gameObject;
		forwardLight.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		forwardLight.GetComponent<Light> ().intensity = skinDef.lightIntensity1;

		strs = skinDef.lightRotation2.Split (',');
		// This local hides the field of the same name; it is the light under TargetLightCon, not
		// the cached camera light.
		GameObject lightLeftUp = GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("TargetLightCon").Find ("LeftUpLight").gameObject ;
		lightLeftUp.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		lightLeftUp.GetComponent<Light> ().intensity = skinDef.lightIntensity2;

		strs = skinDef.lightRotation3.Split (',');
		GameObject lightRightDown = GameObject.FindGameObjectWithTag ("GameCamera").transform.Find ("TargetLightCon").Find ("RightDownLight").gameObject;
		lightRightDown.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		lightRightDown.GetComponent<Light> ().intensity = skinDef.lightIntensity3;
	}


	internal void ChangeGlobalLight(){
		// The skin comes from the model's current ball choice, fetched through StrangeIocUtils
		// rather than from the injected model.
		SkinDef skinDef = GameDefManager.INSTANCE.GetSkinDefById (StrangeIocUtils.GetInstance<Model>().GetChoiceBallSkin(""));
		string[] strs = skinDef.lightRotation1.Split (',');
		lightForward.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		lightForward.GetComponent<Light> ().intensity = skinDef.lightIntensity1;

		strs = skinDef.lightRotation2.Split (',');
		lightLeftUp.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		lightLeftUp.GetComponent<Light> ().intensity = skinDef.lightIntensity2;

		strs = skinDef.lightRotation3.Split (',');
		lightRightDown.GetComponent<Transform> ().rotation = Quaternion.Euler (Convert.ToSingle (strs [0]), Convert.ToSingle (strs [1]), Convert.ToSingle (strs [2]));
		lightRightDown.GetComponent<Light> ().intensity = skinDef.lightIntensity3;
	}
}
