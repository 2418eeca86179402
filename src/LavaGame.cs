/*
 * Game mode wrapper for the lava tapping game. OnInit creates its light, input, UI root and wall
 * from resources once and hides them. OnStart shows them, places the camera and resets the
 * buttons. OnDestroy hides them again and stops LavaTimer. The other overrides only defer to the
 * base class.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;

/// <summary>
///郧游戏类
/// </summary>
public class LavaGame : AbsGame
{
    public GameObject lightGo;
    public GameObject uiRoot;
    public GameObject wallGo;

    public LavaButtonManager buttonManager;

    public int maxCount = 6;

    /// <summary>
    /// Each object is created only when it is not already assigned, so repeated OnInit calls reuse
    /// the existing ones.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (lightGo == null)
        {
            lightGo = ResourcesProvider.Instantiate<GameObject>("LavaGame/Directional light_lava");
        }
        lightGo.SetActiveRecursively(false);

        if (input == null)
        {
            input = ResourcesProvider.InstantiateComponent<AbsInput>("LavaGame/LavaInput");
        }
        input.gameObject.SetActiveRecursively(false);

        if (uiRoot == null)
        {
            uiRoot = ResourcesProvider.Instantiate<GameObject>("LavaGame/UI Root");
            uiRoot.transform.position = new Vector3(-20, 20, 0);

            // buttonManager is read from the UI root only when the root is created here. An
            // assigned uiRoot needs buttonManager assigned as well.
            buttonManager = uiRoot.GetComponent<LavaButtonManager>();
        }
        uiRoot.SetActiveRecursively(false);

        if (wallGo == null)
        {
            wallGo = ResourcesProvider.Instantiate<GameObject>("LavaGame/Wall");
        }
        wallGo.SetActiveRecursively(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        lightGo.SetActiveRecursively(false);
        input.gameObject.SetActiveRecursively(false);
        uiRoot.SetActiveRecursively(false);
        wallGo.SetActiveRecursively(false);

        // Stops the 15-second timer that the first counted tap in LavaButtonManager starts.
        SingletonScript<TimeProvider>.Instance.GetTimer("LavaTimer").Stop();
    }

    public override void OnStart()
    {
        base.OnStart();

        lightGo.SetActiveRecursively(true);
        input.gameObject.SetActiveRecursively(true);
        uiRoot.SetActiveRecursively(true);
        wallGo.SetActiveRecursively(true);

        SingletonScript<CameraManager>.Instance.transform.position = new Vector3(0, -0.3f, -4);
        SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3(0, 0, 0);
        SingletonScript<CameraManager>.Instance._camera.fieldOfView = 20;

        // Init runs last, after the objects are shown and the camera is set. It resets the
        // buttons, play flags and hints for a new play.
        buttonManager.Init();
    }

    public override void OnFail()
    {
        base.OnFail();
        
    }

    public override void OnSaveMe()
    {
        base.OnSaveMe();
    }

    public override void OnScore(int score)
    {
        base.OnScore(score);
    }

    public override void OnScoreItem(AbsScoreItem scoreItem)
    {
        base.OnScoreItem(scoreItem);
    }

}
