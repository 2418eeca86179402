using UnityEngine;

/// <summary>
/// The input of a mode: it holds the knife the player plays with. Used as it is where a mode is
/// played on its buttons (LavaGame/LavaInput).
/// </summary>
public class AbsInput : MonoBehaviour
{
	public AbsKnife knife;
	public GameObject knifeGo;
	public Transform _transform;

	public virtual void Awake ()
	{
		_transform = transform;
	}

	/// <summary>
	/// Replaces the held knife with the equipped one (default_knife_id), a child of this input,
	/// held still until it is thrown.
	/// </summary>
	public virtual void LoadKnife ()
	{
		if (knifeGo != null) {
			Destroy (knifeGo);
		}
		knife = GameManager.LoadKnife ();
		knifeGo = knife.gameObject;
		knifeGo.transform.parent = _transform;
		knifeGo.rigidbody.isKinematic = true;
		knifeGo.rigidbody.useGravity = false;
	}
}
