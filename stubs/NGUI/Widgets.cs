// Stands in for NGUI's widgets and layout: UIWidget, UILabel, UISprite, UITexture, UIAnchor, UIStretch,
// UITable. Nothing is drawn: a widget keeps the values the game reads and the host prints.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1;
}

public class UITexture : UIWidget { }

/// <summary>Places its object at relativeOffset of the screen (0..1 each way).</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

/// <summary>Sizes its widget to relativeSize of the screen.</summary>
public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
}

/// <summary>Lays its children out in a grid; with nothing drawn, there is nothing to move.</summary>
public class UITable : MonoBehaviour
{
	public void Reposition() { }
}
