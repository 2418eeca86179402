using UnityEngine;

/// <summary>
/// The Base Item.
/// </summary>
public abstract class AbsItem : MonoBehaviour
{
	/// <summary>
	/// These caches are filled in Awake, so a subclass overriding Awake must call base.Awake before
	/// using them.
	/// </summary>
	public Transform _transform;
	public Rigidbody _rigidbody;
	public Collider _collider;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public virtual void Awake()
    {
		_transform = transform;
		_rigidbody = rigidbody;
		_collider = collider;
    }

    /// <summary>
    /// Raises the collision enter event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public virtual void OnCollisionEnter(Collision collision)
    {

    }

    /// <summary>
    /// Raises the collision exit event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public virtual void OnCollisionExit(Collision collision)
    {

    }

    /// <summary>
    /// Raises the collision stay event.
    /// </summary>
    /// <param name="collision">Collision.</param>
    public virtual void OnCollisionStay(Collision collision)
    {

    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    public virtual void OnTriggerEnter(Collider other)
    {

    }

    /// <summary>
    /// Raises the trigger exit event.
    /// </summary>
    /// <param name="other">Other.</param>
    public virtual void OnTriggerExit(Collider other)
    {

    }

    /// <summary>
    /// Raises the trigger stay event.
    /// </summary>
    /// <param name="other">Other.</param>
    public virtual void OnTriggerStay(Collider other)
    {

    }
}
