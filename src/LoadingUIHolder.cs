/*
 * Component holder for the loading panel. It only passes its prefab name, offset and size to the
 * base holder. Reset and every input handler do nothing, and the empty switches match no object
 * name.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.UI;
using jalriNor.Cs;
using jalriNor.Legion.UI;

public class LoadingUIHolder : NGUICompHolder
{
    public LoadingUIHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize) : base(prefabName, relativeOffset, relativeSize)
    {

    }

    public override void Reset(params object[] messages)
    {
        
    }


    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {

        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
        switch (go.name)
        {

        }
    }

    public override void OnPress(GameObject go, bool pressed)
    {
        switch (go.name)
        {

        }
    }

    public override void OnHover(GameObject go, bool isOver)
    {
        switch (go.name)
        {

        }
    }
}
