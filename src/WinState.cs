/*
 * Win screen panel. Init builds a top bar and the win panel. Reset fills them from the messages
 * passed when the state opens: the knife, the previous best multiplier and the new one. The green
 * button goes back through DoodleLegion.UILast, and LastState always returns SharpenState.
 */
using UnityEngine;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Legion.UI;

public class WinState : AbsNGUIPanelState
{
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;

    public KnifeInfo knifeInfo;

    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
        uiHolder = AddCompHolder(new NGUICompHolder("winpanel", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
    }

    public override void Reset(params object[] messages)
    {
        topBarHolder.Reset(messages);
        uiHolder.Reset(messages);

        // messages must hold a KnifeInfo at 0 and ints at 1 and 2, or these casts throw.
        knifeInfo = (KnifeInfo)messages[0];

        int lastMaxScore = (int)messages[1];
        int curMaxScore = (int)messages[2];

        NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("win_knife"), GameData.Instance.GetItemInfo(knifeInfo.ID).icon);

        UIStretch win_knife_game_holder = uiHolder.GetComponent<UIStretch>("win_progress/win_knife_game");
        // The bar width is the knife's score-rate progress as a fraction of its holder. Its colour
        // is derived from the same value.
        win_knife_game_holder.relativeSize.x = knifeInfo.ScoreRateProgress();
        uiHolder.GetComponent<UISprite>("win_progress/win_knife_game").color = KnifeInfo.ScoreRateProgressColor(knifeInfo.ScoreRateProgress());

        // Only a strictly higher maximum shows LEVEL UP!; an equal score shows COMPLETE!.
        if (curMaxScore > lastMaxScore)
        {
            uiHolder.GetComponent<UILabel>("win_levelup").text = "LEVEL UP!";
        }
        else
        {
            uiHolder.GetComponent<UILabel>("win_levelup").text = "COMPLETE!";
        }

        UILabel win_score1_label = uiHolder.GetComponent<UILabel>("win_score/win_score");
        UILabel win_score2_label = uiHolder.GetComponent<UILabel>("win_score/win_score2");


        // Both labels show the multiplier with an X SCORE suffix, so 3 becomes "3X SCORE".
        win_score1_label.text = lastMaxScore + "X SCORE";
        win_score2_label.text = curMaxScore + "X SCORE";

        DoodlePlatform.HideFeatureview();
    }

    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "win_green":
                DoodleLegion.Instance.UILast();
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

    #region 属性
    /// <summary>
    /// The getter ignores whatever the setter stores in the base class and always returns the
    /// SharpenState instance.
    /// </summary>
    public override IUIState LastState
    {
        get
        {
            return SingletonScript<NGUIManager>.Instance.GetState<SharpenState>();
        }
        set
        {
            base.LastState = value;
        }
    }
    #endregion
}
