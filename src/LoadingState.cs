/*
 * Loading screen whose knife marker moves across the panel as loading progresses. UpdateProgress
 * only ever moves the marker forward. ClearProgress puts it back at its start, and MainState.Reset
 * calls it when it follows this state.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.UI;
using jalriNor.Legion.UI;

public class LoadingState : AbsNGUIPanelState
{
    public LoadingUIHolder loadinguiholder;
    public UIAnchor knifeAnchor;

    public override void Init()
    {
        loadinguiholder = (LoadingUIHolder)AddCompHolder(new LoadingUIHolder("loadingpanel" , new Vector2(0.5f , 0.5f) , new Vector2(1f,1f)));
        knifeAnchor = loadinguiholder.GetComponent<UIAnchor>("loading_loading/loading_knife1");

    }

    public override void Reset(params object[] messages)
    {
        loadinguiholder.Reset(messages);
    }

    public override void OnClick(GameObject go)
    {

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

    public void UpdateProgress(float progress)
    {
        // Maps progress 0..1 onto an offset from 0.15 to 0.95; Mathf.Lerp clamps progress to that
        // range. Max keeps the marker from moving backwards, so progress 0.5 gives 0.55, and a
        // later 0.3 (0.39) leaves it at 0.55.
        knifeAnchor.relativeOffset.x = Mathf.Max(knifeAnchor.relativeOffset.x, Mathf.Lerp(0.15f , 0.95f , progress));
    }

    public void ClearProgress()
    {
        // Back to the start of the 0.15 to 0.95 range. Without this, the Max in UpdateProgress
        // would hold the marker at its old position on the next load.
        knifeAnchor.relativeOffset.x = 0.15f;
    }
}
