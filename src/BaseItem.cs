/*
 * Places a knife on a fixed anchor and decides whether a knife touching this item ends the round.
 * SetPosition snaps the knife to knifePositionTrans, freezes its body and makes its colliders
 * triggers, while OnCollisionEnter finds the knife directly or through a WrapperItem's target and
 * schedules GameManager's fail handler half a second later when the check below fails.
 */
using UnityEngine;

/// <summary>
/// The base item.
/// </summary>
public class BaseItem : AbsItem
{
    public Transform knifePositionTrans;
    public AbsKnife knife;

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="knife">Knife.</param>
    public void SetPosition(AbsKnife knife)
    {
        knife._transform.position = knifePositionTrans.position;
        knife._transform.rotation = knifePositionTrans.rotation;
        // A kinematic body with gravity off stays on the anchor, and trigger colliders give no
        // physical push against this item.
        knife._rigidbody.isKinematic = true;
        knife._rigidbody.useGravity = false;
        knife.SetColliderIsTrigger(true);
        this.knife = knife;
    }

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        var item = collision.gameObject.GetComponent<AbsItem>();
        AbsKnife knife = null;

        if (item != null && item is WrapperItem)
        {
            knife = ((WrapperItem)item).targetItem.GetComponent<AbsKnife>();
        }
        else if (item != null)
        {
            knife = item.GetComponent<AbsKnife>();
        }

        if (knife != null)
        {
            ContactPoint contactPoint = collision.contacts[0];

			float angle = Vector3.Angle(Vector3.up, collision.gameObject.transform.up);

			// Any tilt of the colliding object over 0.02 degrees from world up, or a knife still
			// moving under physics, counts as a miss.
			if(angle > 0.02f || !knife._rigidbody.isKinematic)
			{
				//fail
				SoundManager.Instance.PlayEffect("cut_wrong");
				CameraManager.Instance.Shake(0.2f, 0.4f);

				Handler.Instance.HandleDelay(()=>{
					GameManager.Instance.OnFail();
                }, 0.5f);
            }
        }
    }
}
