// Stands in for the WeaponTrail renderer (a ribbon behind a swung blade). Nothing is drawn, so there
// is no trail to clear or to time.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	public void ClearTrail() { }

	public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed) { }
}
