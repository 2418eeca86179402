using UnityEngine;

/// <summary>
/// The wrapper item.
/// </summary>
public class WrapperItem : AbsItem
{
	/// <summary>
	/// The target item.
	/// </summary>
    public AbsItem targetItem;

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public override void OnCollisionEnter(Collision collision)
    {
        targetItem.OnCollisionEnter(collision);
    }

    /// <summary>
    /// Raises the collision exit event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public override void OnCollisionExit(Collision collision)
    {
        targetItem.OnCollisionExit(collision);
    }

    /// <summary>
    /// Raises the collision stay event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public override void OnCollisionStay(Collision collision)
    {
        targetItem.OnCollisionStay(collision);
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    public override void OnTriggerEnter(Collider other)
    {
        targetItem.OnTriggerEnter(other);
    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="other">Other.</param>
    public override void OnTriggerExit(Collider other)
    {
        targetItem.OnTriggerExit(other);
    }

    /// <summary>
    /// Raises the trigger stay event.
    /// </summary>
    /// <param name="other">Other.</param>
    public override void OnTriggerStay(Collider other)
    {
        targetItem.OnTriggerStay(other);
    }
}
