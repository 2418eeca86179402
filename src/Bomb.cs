/*
 * Moves a bomb back and forth along x and reports a knife hit to the game manager. Start attaches
 * a pooled spark effect to it. Update bounces it between To.x on the left and From.x on the right.
 * The IsUsing flag gates how a knife hit is handled.
 */
using UnityEngine;
using jalriNor.Unity;

public class Bomb : MonoBehaviour {
	public Vector3 From;
	public Vector3 To;

	public GameThreeManager gameManager;

	private bool isUsing;
	private bool isLeft;
	private float speed = 0.5f;
		
	public bool IsUsing{
		get{ return isUsing; }
		set{ isUsing = value; }
	}

	void Start () {
		GameObjectRecycle gosr= SingletonScript<EffectManager>.Instance.GetEffectRecycle("FX_FireSpark_Bomb");
		if(gosr != null){
			GameObjectRecycle.GoRecycleItem gori = gosr.Retain();
			if(gori != null){					
				gori.go.transform.position = this.transform.position + new Vector3(-0.03f,0.19f,0f);
				gori.go.transform.eulerAngles = Vector3.zero;
				// Parenting the spark keeps it on the bomb as Update moves it.
				gori.go.transform.parent = this.transform;
				gori.go.SetActiveRecursively(true);
				gori.go.GetComponent<ParticleSystem>().Play();
			}
		}
	
	}

	public void SetSpeed(float speed){
		this.speed = speed;
	}
	
	public void SetLeft(bool isLeft){
		this.isLeft = isLeft;
	}

	void OnTriggerEnter(Collider other)
	{
		WsKnife knife = other.gameObject.GetComponent<WsKnife>();
		if(!knife)
		{
			return;
		}

		// Clearing the flag first means later knife contacts are ignored until IsUsing is set true
		// again.
		if (isUsing){
			isUsing = false;
			this.gameObject.SetActiveRecursively(false);
			gameManager.HitBomb(this);
		}
	}


	void Update () {
	
		float step = 0;

		if(isLeft){
			step = - this.speed * Time.deltaTime;
		}else{
			step = this.speed * Time.deltaTime;
		}

		Vector3 pos = this.transform.position;
		// Z is forced to 0 each frame, so any depth the bomb starts with is lost.
		this.transform.position = new Vector3 (pos.x + step, pos.y, 0);
		// Moving right, it turns back once x reaches From.x. Moving left, it turns back at To.x.
		// At speed 0.5 and 60 fps, each step is about 0.0083 units.
		if(this.transform.position.x >= From.x && !isLeft)
		{
			isLeft = true;
		}else if(this.transform.position.x <= To.x && isLeft){
			isLeft = false;
		}
	}
}
