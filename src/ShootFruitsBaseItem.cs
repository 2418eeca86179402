using UnityEngine;

/// <summary>
/// The shoot fruit's base item.
/// </summary>
public class ShootFruitsBaseItem : BaseItem
{
    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public override void OnCollisionEnter(Collision collision)
    {
        // This overrides the base check without calling it: any knife hitting this base fails,
        // whatever its angle.
        AbsKnife knife = collision.gameObject.GetComponent<AbsKnife>();
        if (knife != null)
        {
			SoundManager.Instance.PlayEffect("cut_wrong");
			CameraManager.Instance.Shake(0.2f, 0.4f);
			
            Handler.Instance.HandleDelay(() =>
            {
                //fail
                GameManager.Instance.OnFail();

            }, 0.5f);
        }
    }
}
