using UnityEngine;
using jalriNor.Excel;
using jalriNor.Legion;

/// <summary>
/// The abstract knife.
/// </summary>
public class AbsKnife : AbsItem
{
	/// <summary>
	/// The knife info.
	/// </summary>
	public KnifeInfo knifeInfo;
	
    // The colidders array.
    public Collider[] _colliders;

    // The rotate flag.
    public bool rotate;
    public float angularVelocityZ;

    public float rotateTime;
    public float currentTime;
	
	public WeaponTrail weaponTrail;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public override void Awake()
    {
		base.Awake();
        // This includes child colliders, so SetColliderIsTrigger switches every part of the knife
        // together.
        _colliders = GetComponentsInChildren<Collider>();
    }

    /// <summary>
    /// Sets the is trigger.
    /// </summary>
    /// <param name="isTrigger">Is trigger.</param>
    public void SetColliderIsTrigger(bool isTrigger)
    {
        for (int i = 0; i < _colliders.Length; i++)
        {
            _colliders[i].isTrigger = isTrigger;
        }
    }

    /// <summary>
    /// Rotate the specified rotate and angularVelocityZ.
    /// </summary>
    /// <param name="rotate">If set to <c>true</c> rotate.</param>
    /// <param name="angularVelocityZ">Angular velocity z.</param>
    public void Rotate(bool rotate, float angularVelocityZ)
    {
        this.rotate = rotate;
        this.angularVelocityZ = angularVelocityZ;
        // This is the time for one full turn. A zero angular velocity gives infinity, so no turn
        // ever completes.
        rotateTime = 2 * Mathf.PI / Mathf.Abs(this.angularVelocityZ);
        currentTime = 0;
    }

    void Update()
    {
        if (rotate)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= rotateTime)
            {
                // Subtracting one period keeps any overshoot, so the timing of later turns does
                // not drift.
                currentTime -=  rotateTime;
                GameManager.Instance.OnRotate(this);
                // The call restarts the period, which resets currentTime to 0 and discards the
                // overshoot kept just above.
                Rotate(true, angularVelocityZ);
            }
        }
    }
}
