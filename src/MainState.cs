using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion.UI;
using jalriNor.Legion;

public class MainState : AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;

    public NGUICompHolder uiHolder;
    public UILabel scorelabel;
    public UILabel bestscorelabel;
    public UILabel knifelabel;

    public bool hasShown;

    public override void Init()
    {
        // The top bar uses the same anchor and size as the other screens so it does not jump
        // between them.
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));

        uiHolder = AddCompHolder(new NGUICompHolder("defaultpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        scorelabel = uiHolder.GetComponent<UILabel>("score");
        bestscorelabel = uiHolder.GetComponent<UILabel>("bestscore");
        knifelabel = uiHolder.GetComponent<UILabel>("knifelabel");
    }

    public override void Reset(params object[] messages)
    {
        // ProxyReset runs first, before any holder is reset.
        DoodleLegion.Instance.ProxyReset(messages);
        topBarHolder.Reset(messages);

        // Coming back from loading, the progress marker is reset so the next loading screen starts
        // empty. The null check covers the case where no state came before this one.
        if (DoodleLegion.Instance.UILast() != null && DoodleLegion.Instance.UILast().GetType() == typeof(LoadingState))
        {
            LoadingState loadingState = (LoadingState)DoodleLegion.Instance.UILast();
            loadingState.ClearProgress();
        }

        uiHolder.Reset(messages);

        // The labels are refreshed after the holders are reset so they show the current values.
        UpdateUI();
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "start":
                // The state switch comes before ChangeGame, so the playing screen is active when
                // the game starts.
                DoodleLegion.Instance.UINext<PlayingState>();
                SingletonScript<GameManager>.Instance.ChangeGame(GameContext.Instance.default_game_index);
                break;
            case "sharp":
                DoodleLegion.Instance.UINext<KnifeState>();
                break;
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
        
    }

    public override void OnPress(GameObject go, bool pressed)
    {
        
    }

    public override void OnHover(GameObject go, bool isOver)
    {
        
    }

    public void UpdateUI()
    {
        scorelabel.text = UserData.current_score.ToString();
        bestscorelabel.text = UserData.highest_score.ToString();

        // The fraction is floored, so 0.999 shows as 99% and only a full 1.0 shows as 100%.
        knifelabel.text = "Sharpen Knife:" + Mathf.FloorToInt(GameData.Instance.Current_Knife_Info.ScoreRateProgress() * 100f) + "%";
    }
}
