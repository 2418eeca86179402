/*
 * Runs a timed sharpening round in which the knife is held against a grinder with spark effects
 * until the SharpenTimer fires. OnInit builds the light, wall, input and grinder and subscribes
 * TimeUp to the timer; OnStart shows them, fetches the two spark effects on first use and fixes
 * the camera and knife pose. When the timer reports time up during play, TimeUp ends the round
 * once, turns the upgrade score into a capped level and experience for the knife, saves it and
 * opens the win screen with the old and new levels.
 */
using UnityEngine;
using System;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion.Routers.Common;
public class SharpenGame : AbsGame
{
	public GameObject wallGo;
	public GameObject lightGo;
	public GrinderItem grinderItem;
	/// <summary>
	/// True from OnStart until TimeUp consumes the time-up event, so the result is handled once per
	/// round.
	/// </summary>
	public bool isPlaying = false;
	
	/* (non-Javadoc)
	 * @see AbsGame#OnInit()
	 */
	public override void OnInit ()
	{
		// Objects are created on every call, not reused; the grinder starts hidden and stopped at
		// x 0.05.
		base.OnInit ();
		lightGo = ResourcesProvider.Instantiate<GameObject>("SharpenGame/light");
		lightGo.SetActiveRecursively(false);
		wallGo = ResourcesProvider.Instantiate<GameObject>("SharpenGame/Wall_Gray_01");
		wallGo.SetActiveRecursively(false);
		input = ResourcesProvider.InstantiateComponent<AbsInput>("SharpenGame/SharpenInput");
		input.gameObject.SetActiveRecursively(false);
		grinderItem = ResourcesProvider.InstantiateComponent<GrinderItem>("SharpenGame/GrinderItem");
		grinderItem.transform.position = new Vector3(0.05f, 0, 0);
		grinderItem.gameObject.SetActiveRecursively(false);
		grinderItem.isRunning = false;
		((SharpenInput)input).grinderItem = grinderItem;
		
		SingletonScript<TimeProvider>.Instance.GetTimer("SharpenTimer").onTimerEvent += TimeUp;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		lightGo.SetActiveRecursively(false);
		wallGo.SetActiveRecursively(false);
		input.gameObject.SetActiveRecursively(false);
		grinderItem.gameObject.SetActiveRecursively(false);
		grinderItem.isRunning = false;
		SingletonScript<TimeProvider>.Instance.GetTimer("SharpenTimer").Stop();
		// Effects stay null if their recycle was never found, hence the checks.
		if(grinderItem.effect1Go != null)
		{
			grinderItem.effect1Go.SetActiveRecursively(false);
		}
		if(grinderItem.effect2Go != null)
		{
			grinderItem.effect2Go.SetActiveRecursively(false);
		}
	}
	
	
	public override void OnStart()
	{
		//重置状态
		SingletonScript<NGUIManager>.Instance.GetState<PlayingState>().Reset(new object[0]);
		
		Singleton<FlurryLogger>.Instance.Mode(GetType().Name);
		
		isPlaying = true;
		lightGo.SetActiveRecursively(true);
		wallGo.SetActiveRecursively(true);
		input.gameObject.SetActiveRecursively(true);
		grinderItem.gameObject.SetActiveRecursively(true);
		grinderItem.isRunning = true;
		
		// Each spark effect is taken from its recycle once and kept on the grinder, and later
		// starts only reactivate it; if the recycle is missing, the effect stays null and is
		// skipped.
		if(grinderItem.effect1Go == null)
		{
			GameObjectRecycle go = EffectManager.Instance.GetEffectRecycle("FX_Knife_FireSpark_L1");
			if(go != null)
			{
				grinderItem.effect1Go = go.Retain().go;
				if(grinderItem.effect1Go != null)
				{
					grinderItem.effect1Go.transform.position =  new Vector3(-0.25f, 0, 0.2f);
				}
			}
			if(grinderItem.effect1Go != null)
			{
				grinderItem.effect1Go.SetActiveRecursively(true);
			}
		}
		else
		{
			grinderItem.effect1Go.SetActiveRecursively(true);
		}
		if(grinderItem.effect2Go == null)
		{
			GameObjectRecycle go = EffectManager.Instance.GetEffectRecycle("FX_Knife_FireSpark_L2");
			if(go != null)
			{
				grinderItem.effect2Go = go.Retain().go;
				if(grinderItem.effect2Go != null)
				{
					grinderItem.effect2Go.transform.position =  new Vector3(-0.25f, 0, 0.2f);
				}
			}
			if(grinderItem.effect2Go != null)
			{
				grinderItem.effect2Go.SetActiveRecursively(true);
			}
		}
		else
		{
			grinderItem.effect2Go.SetActiveRecursively(true);
		}
		//摄影机位置
		CameraManager.Instance.transform.position = new Vector3(0, -0.1f, -4);
		CameraManager.Instance.transform.eulerAngles = new Vector3(0, 0, 0);
		CameraManager.Instance._camera.fieldOfView = 20;
		//刀的位置
		input.knife._transform.localPosition = Vector3.zero;
		input.knife._transform.localEulerAngles = Vector3.zero;
		// The knife is frozen at the input's origin, and the input sits at x -0.25, level with the
		// spark effects, flipped 180 degrees about x.
		input.knife._rigidbody.isKinematic = true;
		input.knife._rigidbody.useGravity = false;
		input._transform.position = new Vector3(-0.25f, 0, 0);
		input._transform.eulerAngles = new Vector3(180, 0, 0);
	}
	
	private void TimeUp(TimeProvider.Timer.TimerEvent timerEvent)
	{
		// Other timer events are ignored; time up counts only while PlayingState is on screen and
		// the round is still live.
		if(timerEvent == TimeProvider.Timer.TimerEvent.OnTimeUp)
		{
			if(SingletonScript<NGUIManager>.Instance.CurrentState is PlayingState && isPlaying)
			{
				// Clearing isPlaying first turns any further time-up event into a no-op until the
				// next OnStart.
				isPlaying = false;
				grinderItem.isRunning = false;
				KnifeInfo tmpLastKnifeInfo = input.knife.knifeInfo;
				KnifeLevel tmpLastKnifeLevel = tmpLastKnifeInfo.GetCurrentLevel();
				KnifeLevel tmpKnifeLevel = GameData.Instance.GetKnifeLevelByExp(Singleton<GameContext>.Instance.og_upgrade_score);
				// score_rate holds the previously saved level; it is read before being overwritten
				// so both old and new levels reach WinState.
				int tmpLastLevel = tmpLastKnifeInfo.score_rate;//上次保持等级记录
				// Example: a level of 7 from the score with upgrade_lmt 5 yields 5.
				int tmpCurrentLevel =  Mathf.Min(tmpKnifeLevel.level, tmpLastKnifeInfo.upgrade_lmt);//学员此次挑战获得等级记录
				// Level and experience both come from og_upgrade_score, the level capped at the
				// knife's upgrade_lmt.
				tmpLastKnifeInfo.score_rate = tmpCurrentLevel;//记录当前学员最新等级状态
				//计算玩家得到的经验值用于升级显示
				tmpLastKnifeInfo.current_exp = Singleton<GameContext>.Instance.og_upgrade_score;
				//通知数据库更新经验值
				GameData.Instance.Update(tmpLastKnifeInfo);
				//显示升级结算界面
				Singleton<DoodleLegion>.Instance.UINext<WinState>(new object[]{tmpLastKnifeInfo, tmpLastLevel, tmpCurrentLevel});
				grinderItem.isRunning = false;
			}
		}
	}
}
