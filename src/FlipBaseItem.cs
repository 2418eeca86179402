using UnityEngine;

/// <summary>
/// The flip base item.
/// </summary>
public class FlipBaseItem : AbsScoreItem
{
    // The position of the knife has stuck.
    public Transform knifePositionTrans;

    // The knife reference.
    public AbsKnife knife;

    /// <summary>
    /// Sets the position.
    /// </summary>
    /// <param name="knife">Knife.</param>
    public void SetPosition(AbsKnife knife)
    {
        knife._transform.position = knifePositionTrans.position;
        knife._transform.rotation = knifePositionTrans.rotation;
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
			//get the touch point
			ContactPoint contactPoint = collision.contacts[0];


            float angle = Vector3.Angle(Vector3.up, knife._transform.up);
            float angleLeft = Vector3.Angle(Vector3.left, knife._transform.up);
            float angleRight = Vector3.Angle(Vector3.right, knife._transform.up);

            // Spinning stops on any contact, whether it is a hit or a miss.
            knife.Rotate(false, 0);

            // A hit needs a flying knife, blade angles within the knife's corner limits, and a
            // tilt under 100 degrees. The scored flag allows one score per item.
            if (!knife._rigidbody.isKinematic && angleLeft >= knife.knifeInfo.corner_left && angleRight >= knife.knifeInfo.corner_right && angle < 100 && !scored)
            {
				Score();
				SoundManager.Instance.PlayEffect("cut_right");
				EffectManager.Instance.Play("FX_spark_01",contactPoint.point, Vector3.zero);
				
				knife._rigidbody.isKinematic = true;
				knife._rigidbody.useGravity = false;
				// This freezes and sets as trigger the knife stored on this item, not the knife
				// that just hit, unless they are the same object.
				this.knife.SetColliderIsTrigger(true);
				
				CameraManager.Instance.Shake(0.1f,0.2f);
            }
            else if (!scored) {
                // The item is marked scored on a miss so that a later contact cannot score it or
                // miss again.
                scored = true;

				EffectManager.Instance.Play("FX_smoke_02",contactPoint.point, Vector3.zero);
				SoundManager.Instance.PlayEffect("cut_wrong");
				CameraManager.Instance.Shake(0.2f, 0.4f);
				
                // Freezing and the fail wait 0.8 seconds, so the miss effects play while the knife
                // still moves.
                Handler.Instance.HandleDelay(() =>
                {
                    knife._rigidbody.isKinematic = true;
                    knife._rigidbody.useGravity = false;
                    this.knife.SetColliderIsTrigger(true);

					//fail
					GameManager.Instance.OnFail();
                }, 0.8f);
            }
        }
    }
}
