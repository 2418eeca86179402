using UnityEngine;
using jalriNor.Legion.UI;

/// <summary>
/// The settings screen that the home screen and the top bar open: its panel under the top bar,
/// whose back button returns.
/// </summary>
public class OptionState : AbsNGUIPanelState
{
	public TopBarHolder topBarHolder;
	public NGUICompHolder uiHolder;

	public override void Init ()
	{
		topBarHolder = (TopBarHolder)AddCompHolder (new TopBarHolder ("main_page_top", new Vector2 (0.4958333f, 0.95875f), new Vector2 (1.058333f, 0.0825f)));
		uiHolder = AddCompHolder (new NGUICompHolder ("optionpanel", new Vector2 (0.5f, 0.5f), new Vector2 (1, 1)));
	}

	public override void Reset (params object[] messages)
	{
		topBarHolder.Reset (messages);
		uiHolder.Reset (messages);
	}
}
