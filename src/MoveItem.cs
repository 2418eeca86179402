/*
 * A base item that can move vertically. On high-level systems, MoveTo either runs one interpolated
 * move through MoveToC or turns on Update's constant-speed sweep along y between from.y and to.y.
 * On other systems the item jumps straight to to. BaseItem's knife placement and fail checks still
 * apply.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

/// <summary>
/// The move item.
/// </summary>
public class MoveItem : BaseItem
{
    public Transform topTrans;
    private bool move = false, isForward = true;
    public Vector3 from, to;
    public float speed;

    public void MoveTo(Vector3 from, Vector3 to, float time, bool once = true)
    {
        if (SysInfoManager.IsSysLevelHigh)
        {
            if (once)
            {
                move = false;
                StartCoroutine(MoveToC(from, to, time, once));
            }
            else
            {
                move = true;

                this.from = from;
                this.to = to;

                time = Mathf.Min(0.05f, time);

                // Speed never exceeds 0.1 units per second.
                speed = Mathf.Min(0.1f, Vector3.Distance(from, to) / time);
            }
        }
        else
        {
            transform.position = to;
        }
    }

    void Update()
    {
        if (move)
        {
            float distance = 0;

            if (isForward)
            {
                distance = speed * Time.deltaTime;
            }
            else
            {
                distance = -speed * Time.deltaTime;
            }

            if (float.IsNaN(distance))
            {
                distance = 0;
            }

            Vector3 v = transform.position;
            // Only y changes and z is forced to 0; the bounce at from.y and to.y works when from.y
            // lies below to.y.
            transform.position = new Vector3(v.x, v.y + distance, 0);

            if (transform.position.y <= from.y && !isForward)
            {
                isForward = true;
            }
            else if (transform.position.y >= to.y && isForward)
            {
                isForward = false;
            }
        }
    }

    public IEnumerator MoveToC(Vector3 from, Vector3 to, float time, bool once = true)
    {
        float currentTime = 0;
        while (currentTime < time)
        {
            // Linear interpolation from start to end, one step per frame, over time seconds.
            _transform.position = Vector3.Lerp(from, to, currentTime / time);
            currentTime += Time.deltaTime;
            yield return null;
        }
        if (once)
        {
            _transform.position = to;
        }
        else
        {
            // Starts a reversed copy of itself, so the item goes back and forth with no end of its
            // own.
            StartCoroutine(MoveToC(to, from, time, once));
        }
    }
}
