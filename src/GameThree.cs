/*
 * Game mode wrapper that instantiates the GameThree prefab once, passes lifecycle events to its
 * GameThreeManager and sets the camera for it. OnInit must run before the other overrides, since
 * they all use the manager it stores.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Legion.Routers.Common;

public class GameThree : AbsGame
{
    private GameObject gameThree;
    private GameThreeManager _gameThreeManager;


    public override void OnInit()
    {
        base.OnInit();

        //先加载

        if (gameThree == null)
        {
            gameThree = ResourcesProvider.Instantiate<GameObject>("Dranolio/GameThree");
        }

        //获取脚本
        _gameThreeManager = gameThree.GetComponent<GameThreeManager>();

        // If the component is missing, the manager stays null and input keeps its previous value.
        if (_gameThreeManager)
        {
            _gameThreeManager.OnInit();
            _gameThreeManager.gameObject.SetActiveRecursively(false);

            input = _gameThreeManager.input;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _gameThreeManager.gameObject.SetActiveRecursively(false);
    }

    public override void OnStart()
    {
        base.OnStart();

        // OnStart also serves as the restart after a failure, so the camera is set again on every
        // run.
        SingletonScript<CameraManager>.Instance.transform.position = new Vector3(0f, 1.1f, -10.27843f);
        SingletonScript<CameraManager>.Instance.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        SingletonScript<CameraManager>.Instance._camera.fieldOfView = 16f;

        _gameThreeManager.gameObject.SetActiveRecursively(true);
        _gameThreeManager.OnStart();
    }

    public override void OnFail()
    {
        base.OnFail();
        // A failure restarts the round at once by running the full start sequence.
        OnStart();
    }

    public override void OnSaveMe()
    {
        base.OnSaveMe();
        _gameThreeManager.OnSaveMe();
    }

    public override void OnScore(int score)
    {
        base.OnScore(score);
        _gameThreeManager.OnScore(score);

        // Keeps the best score and best combo across games, then turns input off so no slicing is
        // read after scoring.
        GameContext.Instance.st_max_score_fruits_slice = Mathf.Max(GameContext.Instance.st_max_score_fruits_slice, GameContext.Instance.og_score);

        input.enabled = false;

        GameContext.Instance.daily_combo_fruit = Mathf.Max(GameContext.Instance.daily_combo_fruit, GameContext.Instance.og_combo);
    }

}
