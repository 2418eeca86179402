using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Legion.Routers.Common;

/// <summary>
/// Mode 2: the knife on its base is thrown (ShootFruitsInput) at fruits that sit on MoveItems. A
/// throw that cut fruit and flies off gives the next throw with new fruits; one that cut none, or
/// that falls back on the base (ShootFruitsBaseItem), fails.
/// </summary>
public class ShootFruitsGame : AbsGame
{
	public GameObject lightGo;
	public GameObject wallGo;
	public GameObject hitWallGo;
	public ShootFruitsBaseItem baseItem;
	public List<MoveItem> fruitItems = new List<MoveItem> ();

	/// <summary>
	/// Fruits cut by the knife in flight.
	/// </summary>
	public int cutCount;

	private bool canCheck = true;

	public override void OnInit ()
	{
		base.OnInit ();
		if (lightGo == null) {
			lightGo = ResourcesProvider.Instantiate<GameObject> ("ShootFruitsGame/Directional light_mission01");
		}
		lightGo.SetActiveRecursively (false);
		if (input == null) {
			input = ResourcesProvider.InstantiateComponent<AbsInput> ("ShootFruitsGame/ShootFruitsInput");
		}
		input.gameObject.SetActiveRecursively (false);
		if (baseItem == null) {
			baseItem = ResourcesProvider.InstantiateComponent<ShootFruitsBaseItem> ("ShootFruitsGame/ShootFruitsBaseItem");
		}
		baseItem.gameObject.SetActiveRecursively (false);
		if (wallGo == null) {
			wallGo = ResourcesProvider.Instantiate<GameObject> ("ShootFruitsGame/Wall_Gray_01");
		}
		wallGo.SetActiveRecursively (false);
		if (hitWallGo == null) {
			hitWallGo = ResourcesProvider.Instantiate<GameObject> ("ShootFruitsGame/HitWall");
		}
		hitWallGo.SetActiveRecursively (false);
	}

	public override void OnStart ()
	{
		base.OnStart ();
		lightGo.SetActiveRecursively (true);
		input.gameObject.SetActiveRecursively (true);
		input.enabled = true;
		baseItem.gameObject.SetActiveRecursively (true);
		ResetKnife ();

		// The camera stays put for the round, 1 above the knife; the fruits are placed from its
		// height.
		Vector3 cameraPosition = input.knife._transform.position;
		cameraPosition.y += 1;
		cameraPosition.z = -10.27843f;
		SingletonScript<CameraManager>.Instance.transform.position = cameraPosition;
		SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3 (0, 0, 0);
		SingletonScript<CameraManager>.Instance._camera.fieldOfView = 20;

		wallGo.transform.parent = SingletonScript<CameraManager>.Instance._camera.transform;
		wallGo.transform.localPosition = Vector3.zero;
		wallGo.SetActiveRecursively (true);
		hitWallGo.transform.parent = SingletonScript<CameraManager>.Instance._camera.transform;
		hitWallGo.transform.localPosition = new Vector3 (0, 0, 10);
		hitWallGo.SetActiveRecursively (true);

		NewFruits ();

		SingletonScript<Handler>.Instance.HandleDelay (() => {
			canCheck = true;
		}, 0.1f, true);
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		lightGo.SetActiveRecursively (false);
		input.gameObject.SetActiveRecursively (false);
		baseItem.gameObject.SetActiveRecursively (false);
		wallGo.SetActiveRecursively (false);
		hitWallGo.SetActiveRecursively (false);
		for (int i = 0; i < fruitItems.Count; i++) {
			fruitItems [i].gameObject.SetActiveRecursively (false);
		}
	}

	public override void OnUpdate ()
	{
		base.OnUpdate ();
		if (input.knife != null && canCheck) {
			// The knife has flown off once it is 1.3 to a side of the camera, 2 above it or 1.8
			// below it.
			Vector3 offset = input.knife._transform.position - SingletonScript<CameraManager>.Instance._camera.transform.position;
			if (offset.x > 1.3f || offset.x < -1.3f || offset.y > 2 || offset.y < -1.8f) {
				canCheck = false;
				if (cutCount > 0) {
					NextThrow ();
				} else {
					input.knife.gameObject.SetActiveRecursively (false);
					input.knife._rigidbody.isKinematic = true;
					input.knife._rigidbody.useGravity = false;
					SingletonScript<SoundManager>.Instance.PlayEffect ("cut_wrong", false);
					SingletonScript<CameraManager>.Instance.Shake (0.2f, 0.4f);
					SingletonScript<GameManager>.Instance.OnFail ();
				}
			}
		}
	}

	public override void OnFail ()
	{
		base.OnFail ();
		OnStart ();
		input.enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay (() => {
			input.enabled = true;
		}, 0.1f, true);
	}

	public override void OnSaveMe ()
	{
		base.OnSaveMe ();
		input.enabled = false;
		SingletonScript<Handler>.Instance.HandleDelay (() => {
			NextThrow ();
		}, 0.1f, true);
	}

	public override void OnScore (int score)
	{
		base.OnScore (score);
		GameContext.Instance.st_max_score_fruits_shoot = Mathf.Max (GameContext.Instance.st_max_score_fruits_shoot, GameContext.Instance.og_score);
		// The knife is still in flight: no second throw until it has flown off.
		input.enabled = false;
	}

	public override void OnScoreItem (AbsScoreItem scoreItem)
	{
		base.OnScoreItem (scoreItem);
		cutCount++;
	}

	void NextThrow ()
	{
		ResetKnife ();
		NewFruits ();
		input.enabled = true;
		canCheck = true;
	}

	void ResetKnife ()
	{
		cutCount = 0;
		baseItem.SetPosition (input.knife);
		input.knife.gameObject.SetActiveRecursively (true);
	}

	/// <summary>
	/// fruitCount fruits, each on a MoveItem at a random x, from a height in frutisFromRangeY to
	/// one in fruitsToRangeY over the camera's: moving between the two when fruitMove, else
	/// standing at the first.
	/// </summary>
	void NewFruits ()
	{
		UpdateLevel ();
		GameManager gameManager = SingletonScript<GameManager>.Instance;
		while (fruitItems.Count < gameManager.fruitCount) {
			fruitItems.Add (ResourcesProvider.InstantiateComponent<MoveItem> ("ShootFruitsGame/FruitItem"));
		}
		float cameraY = SingletonScript<CameraManager>.Instance._camera.transform.position.y;
		for (int i = 0; i < fruitItems.Count; i++) {
			MoveItem moveItem = fruitItems [i];
			moveItem.gameObject.SetActiveRecursively (i < gameManager.fruitCount);
			if (i < gameManager.fruitCount) {
				// Activating shows the pieces too; Reset puts the whole fruit back.
				moveItem.GetComponentInChildren<FruitsScoreItem> ().Reset ();
				float posX = Random.Range (-0.7f, 0.7f);
				Vector3 from = new Vector3 (posX, cameraY + Random.Range (gameManager.frutisFromRangeY.x, gameManager.frutisFromRangeY.y), 0);
				Vector3 to = new Vector3 (posX, cameraY + Random.Range (gameManager.fruitsToRangeY.x, gameManager.fruitsToRangeY.y), 0);
				moveItem._transform.position = from;
				if (gameManager.fruitMove) {
					moveItem.MoveTo (from, to, gameManager.fruitTime, false);
				} else {
					moveItem.MoveTo (from, from, 0);
				}
			}
		}
	}

	void UpdateLevel ()
	{
		ModeInfo modeInfo = GameData.Instance.GetModeInfo (GameContext.Instance.og_success_count);
		// Past the end of the mode table the first mode's values are used.
		if (modeInfo == null) {
			modeInfo = GameData.Instance.GetModeInfo (0);
		}
		GameManager gameManager = SingletonScript<GameManager>.Instance;
		gameManager.fruitCount = Random.Range (modeInfo.FruitCount_Min, modeInfo.FruitCount_Max + 1);
		gameManager.frutisFromRangeY = new Vector2 (modeInfo.FruitFrom_Min, modeInfo.FruitFrom_Max);
		gameManager.fruitsToRangeY = new Vector2 (modeInfo.FruitTo_Min, modeInfo.FruitTo_Max);
		gameManager.fruitTime = modeInfo.FruitTime;
		gameManager.fruitMove = modeInfo.FruitTime > 0;
	}
}
