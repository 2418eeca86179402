using UnityEngine;

/// <summary>
/// The wall item.
/// </summary>
public class WallItem : AbsItem
{
	/// <summary>
	/// Awake this instance.
	/// </summary>
    public override void Awake()
    {
		base.Awake();
		
		Vector3 scale = _transform.localScale;
		// The screen's width-to-height ratio rescales the x scale to fit the aspect ratio.
		float ratio = (1*Screen.width)/(1.0f*Screen.height);
		scale.x = Mathf.Min(scale.y*ratio, scale.z*ratio);
		_transform.localScale = scale;
    }
}
