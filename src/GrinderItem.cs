/*
 * Drives a grinder whose rotator spins down and turns that spin into upgrade score. Every frame
 * each rotator axis decays toward zero through Atten. While isRunning, the fastest axis sets a
 * speed level shared through GameContext, awards score at most once per real second, and picks the
 * effect and sound tier. When the grinder stops, the effects, spin and sound are all cleared.
 */
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

/// <summary>
/// The grinder item.
/// </summary>
public class GrinderItem : AbsScoreItem
{
    public bool isRunning = false;
    public float atten = 1;
    public GameObjectRotater goRotater;

    public GameObject effect1Go;
    public GameObject effect2Go;
	
	float lastScoreTime = 0;

    void Update()
    {
        goRotater.velocity.x = Atten(goRotater.velocity.x, atten * Time.deltaTime);
        goRotater.velocity.y = Atten(goRotater.velocity.y, atten * Time.deltaTime);
        goRotater.velocity.z = Atten(goRotater.velocity.z, atten * Time.deltaTime);

        if (isRunning)
        {
            // The float is truncated before the integer division: a peak of 45678.9 gives 45678 /
            // 100 = 456.
            int speed = (int)Mathf.Max(Mathf.Abs(goRotater.velocity.x), Mathf.Abs(goRotater.velocity.y), Mathf.Abs(goRotater.velocity.z)) / 100;

            Singleton<GameContext>.Instance.og_upgrade_speed = speed;
			
			if(Time.realtimeSinceStartup - lastScoreTime > 1f)
			{
				lastScoreTime = Time.realtimeSinceStartup;
            	// Integer division: level 456 awards 2, and any level under 200 awards 0.
            	GameManager.Instance.OnUpgradeScore(speed / 200);
			}
			
            // Above 400 only the strong effect shows, above 100 only the weak one shows, and at
            // 100 or below neither shows and the sound stops.
            if (speed > 400)
            {
				if (effect2Go != null)
				{
					effect2Go.SetActiveRecursively(true);
            	}
				
				if (effect1Go != null)
				{
					effect1Go.SetActiveRecursively(false);
            	}
				
				SoundManager.Instance.PlayEffect("sharper01");
            }
            else if (speed > 100)
            {
				if (effect1Go != null)
				{
					effect1Go.SetActiveRecursively(true);
            	}
				
				if (effect2Go != null)
				{
					effect2Go.SetActiveRecursively(false);
            	}
				
				SoundManager.Instance.PlayEffect("sharper01");
            }
            else
            {
				if (effect1Go != null)
				{
					effect1Go.SetActiveRecursively(false);
            	}
				
				if (effect2Go != null)
				{
					effect2Go.SetActiveRecursively(false);
            	}
				
				SoundManager.Instance.StopEffect("sharper01");
            }
        }
        else
        {
			if (effect1Go != null)
			{
				effect1Go.SetActiveRecursively(false);
        	}
			
			if (effect2Go != null)
			{
				effect2Go.SetActiveRecursively(false);
        	}
			
            goRotater.velocity.x = 0;
            goRotater.velocity.y = 0;
            goRotater.velocity.z = 0;
            SoundManager.Instance.StopEffect("sharper01");
        }
    }

    /// <summary>
    /// Moves v toward zero by the step and leaves values within 0.01 of zero alone. A step larger
    /// than v carries it past zero: 0.05 minus 0.1 gives -0.05.
    /// </summary>
    public float Atten(float v, float atten)
    {
        atten = Mathf.Abs(atten);

        if (v > 0.01f)
        {
            v -= atten;
        }
        else if (v < -0.01f)
        {
            v += atten;
        }

        return v;
    }
}
