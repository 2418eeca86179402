/*
 * Shows a sliced food as two physics halves. Split puts the object at the hit point, plays an
 * effect, throws the halves apart and hides everything after a delay. Reset returns both halves to
 * the parent's origin with no motion, so each split starts from the same pose.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class FoodSplit : MonoBehaviour {

    public GameObject goLeft;
    public GameObject goRight;

    public string effectType;


    public GameThreeManager gameManeger;



    void Awake()
    {
        Reset();
    }

    public void Reset()
    {
        ResetHalf(goLeft);
        ResetHalf(goRight);
    }

    /// <summary>
    /// Sleep comes after the velocities are zeroed, so the half stays at rest until Split gives it
    /// new motion.
    /// </summary>
    private void ResetHalf(GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.rigidbody.velocity = Vector3.zero;
        go.rigidbody.angularVelocity = Vector3.zero;
        go.rigidbody.Sleep();
    }


    /// <summary>
    /// Food above the midpoint between the two row heights in gameManeger.positions counts as upper
    /// food. For example, rows at 1.0 and 0.4 put the cutoff at 0.7.
    /// </summary>
    private bool isUpFood(Vector3 position)
    {
        return position.y > (gameManeger.positions[0].y + gameManeger.positions[1].y) / 2;
    }

    public void Split(Vector3 position)
    {
        Reset();
        gameObject.transform.position = position;
        gameObject.SetActiveRecursively(true);

        SingletonScript<EffectManager>.Instance.Play(effectType, position, Vector3.zero);

        if (isUpFood(position))
        {
            // Upper halves fly 2 to 3 units sideways and lower halves 0.5 to 2. The left half
            // always gets a negative x and the right half a positive one.
            goLeft.rigidbody.velocity = new Vector3(-Random.Range(2f, 3f), Random.Range(-1f, 1f), 0);
            goRight.rigidbody.velocity = new Vector3(Random.Range(2f, 3f), Random.Range(-1f, 1f), 0);
        }
        else
        {
            goLeft.rigidbody.velocity = new Vector3(-Random.Range(0.5f, 2f), Random.Range(-1f, 1f), 0);
            goRight.rigidbody.velocity = new Vector3(Random.Range(0.5f, 2f), Random.Range(-1f, 1f), 0);
        }

        // Integer Random.Range excludes its upper bound, so each axis spins at 10 to 49.
        goLeft.rigidbody.angularVelocity = new Vector3(Random.Range(10, 50), Random.Range(10, 50), Random.Range(10, 50));
        goRight.rigidbody.angularVelocity = new Vector3(Random.Range(10, 50), Random.Range(10, 50), Random.Range(10, 50));


        // The halves disappear 1.1 seconds after this slice, ready for the next use; a hide still
        // pending from an earlier slice is dropped.
        StopAllCoroutines();
        StartCoroutine(HideSelfLater(1.1f));
    }


    IEnumerator HideSelfLater(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActiveRecursively(false);
    }
}
