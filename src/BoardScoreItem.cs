/*
 * A target board that can move and that judges each knife striking it. OnCollisionEnter finds the
 * struck face with GetNormal and its tangent with GetLeft, then compares the knife's up direction
 * with them and with the knife's corner limits. It either scores once, sticking the knife to the
 * board, or marks the board scored and schedules a fail. The scored flag and the knife field
 * together stop later contacts from being judged again.
 */
using jalriNor.Legion;
using System.Collections;
using UnityEngine;

/// <summary>
/// The board score item.
/// </summary>
public class BoardScoreItem : AbsScoreItem
{
	/// <summary>
	/// The knife position trans.
	/// </summary>
	public Transform knifePositionTrans;
	
	/// <summary>
	/// The knife.
	/// </summary>
	public AbsKnife knife;
	public BoxCollider bc;
	public bool move;
	
	public Vector3 from,to;
	public float speed;
	
	private bool isForward=true;
	
	public override void Awake ()
	{
		base.Awake ();
	}
	
	/// <summary>
	/// Picks the struck face by comparing the slope of the contact offset from the box centre with
	/// the box's height-to-width ratio, with down as the default. Example: size (4,1) gives 0.25;
	/// offset (1, 0.5) has slope 0.5, so up is returned, while offset (3, 0.5) has slope 0.17, so
	/// right is returned.
	/// </summary>
	public Vector3 GetNormal(Vector3 point) {
		Vector3 normal = new Vector3(0,-1,0);
		
	   Vector3 localPos = point - bc.gameObject.transform.position;
		
	   if (localPos.y >= 0)
	   {
	       if( Mathf.Abs(localPos.y / localPos.x) >= bc.size.y / bc.size.x)
	       {
	           normal = new Vector3(0,1,0);
	           return normal;
	       }
	   }
	   else if(localPos.y < 0)                   
	   {           
	       if( Mathf.Abs(localPos.y / localPos.x) >= (bc.size.y / bc.size.x))                     
	       {                
	           normal = new Vector3(0,-1,0);            
	           return normal;
	       }       
	   }       
	   
	   if (localPos.x  >= 0)        
	   {     
	       if ( Mathf.Abs(localPos.y / localPos.x) <= (bc.size.y / bc.size.x))         
	       {               
	           normal = new Vector3(1,0,0);         
	       }     
	   }        
	   else if (localPos.x < 0)        
	   {       
	       if ( Mathf.Abs(localPos.y / localPos.x) <= (bc.size.y / bc.size.x))         
	       {              
	           normal = new Vector3(-1,0,0);         
	       }       
	   }
		
		return normal;
	}
	
	/// <summary>
	/// Turns the normal 90 degrees counter-clockwise about z: up gives (-1,0,0), down (1,0,0),
	/// right (0,1,0) and left (0,-1,0); any other input falls back to (-1,0,0).
	/// </summary>
	public Vector3 GetLeft(Vector3 normal) {
		Vector3 left = new Vector3(-1,0, 0);
		
		if (normal.x < 0.5f && normal.y > 0.5f) {
			left = new Vector3(-1, 0, 0);
		}else if (normal.x < 0.5f && normal.y < - 0.5f) {
			left = new Vector3(1, 0, 0);
		}else if (normal.x > 0.5f && normal.y < 0.5f) {
			left = new Vector3(0, 1, 0);
		}else if (normal.x < -0.5f && normal.y < 0.5f) {
			left = new Vector3(0,-1, 0);
		}
		
		
		return left;
		
	}
	
	
	/// <summary>
	/// With once set, a single interpolated move runs as a coroutine. Otherwise the board jumps to
	/// from and Update sweeps it along x. The 0.05 floor keeps time above zero, and speed is capped
	/// at 0.1: from x=0 to x=2 over 4 seconds gives 0.5, which is clamped to 0.1.
	/// </summary>
	public void MoveTo(Vector3 from, Vector3 to, float time, bool once = true)
    {
        if (once)
        {
			move = false;
            StartCoroutine(MoveToC(from, to, time, once));
        }
        else
        {
			transform.position = from;
			
			move = true;
			
			this.from = from;
            this.to = to;

            time = Mathf.Max(0.05f,time);
			
            speed = Mathf.Min(0.1f,Vector3.Distance(from, to) / time);
            
            // A NaN time gives NaN, so it falls back to 0.1.
            if (float.IsNaN(speed)) {
	            speed = 0.1f;
	        }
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
            // Only x changes and z is forced to 0; the bounce at from.x and to.x works when from.x
            // lies left of to.x.
            transform.position = new Vector3(v.x + distance, v.y, 0);

            if (transform.position.x <= from.x && !isForward)
            {
                isForward = true;
            }
            else if (transform.position.x >= to.x && isForward)
            {
                isForward = false;
            }
        }
    }

    /// <summary>
    /// Interpolates over time seconds, one step per frame. With once it snaps onto to at the end;
    /// otherwise it starts a reversed copy of itself, so the board goes back and forth with no end
    /// of its own.
    /// </summary>
    public IEnumerator MoveToC(Vector3 from, Vector3 to, float time, bool once = true)
    {
        float currentTime = 0;
        while (currentTime < time)
        {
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
            StartCoroutine(MoveToC(to, from, time, once));
        }
    }
	
	public override void Reset ()
	{
		base.Reset ();
		
		knife = null;
		move = false;
	}
	
	/// <summary>
	/// Sets the position.
	/// </summary>
	/// <param name="knife">Knife.</param>
	public void SetPosition(AbsKnife knife)
    {
        // Unlike BaseItem, this parents the knife to the board, so the knife travels with it.
        knife._transform.parent=_transform;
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
		ContactPoint contactPoint = collision.contacts[0];

		AbsItem it=collision.gameObject.GetComponent<AbsItem>();
		AbsKnife knife=null;
		
		if(it!=null && it is WrapperItem)
		{
			knife=((WrapperItem)it).targetItem.GetComponent<AbsKnife>();
		}else if(it!=null)
		{
			knife = it.GetComponent<AbsKnife>();
		}
		// Only a knife's contact counts; anything else leaves the board as it is.
		if(knife==null)
		{
			return;
		}
		
		//尚未记分
        if (!scored)
        {
			//计算接触点的法向量
			Vector3 normal=GetNormal(contactPoint.point);
			//计算接触面的左方向
			Vector3 left=GetLeft(normal);
			//计算接触面的右方向
			Vector3 right=-left;
			
			
			//计算刀尖和接触面法向量的夹角
			float angle=Vector3.Angle(normal, knife._transform.up);
			//计算刀尖和接触面左方向的夹角
			float angleLeft = Vector3.Angle(left, knife._transform.up);
			//计算刀尖和接触面右方向的夹角
			float angleRight = Vector3.Angle(right, knife._transform.up);
			
			
			// The smaller corner limit is the least angle the blade may make with a face tangent.
			// Corners 30 and 45 give 30, so a knife 60 degrees from either tangent passes the side
			// test.
			float leftRightAngle=Mathf.Min(knife.knifeInfo.corner_left,knife.knifeInfo.corner_right);
			//空闲状态的刀具,碰撞到木版
			if (!knife._rigidbody.isKinematic) {
				
				// The knife must lie between leftRightAngle and 90 degrees from either tangent,
				// and then under 100 degrees from the face normal.
				if((angleLeft >=leftRightAngle && angleLeft<=90) || (angleRight >=leftRightAngle && angleRight<=90)) {
					
					if (angle < 100)
		            {
						knife._transform.parent=_transform;
		                collision.gameObject.rigidbody.isKinematic=true;
		                
						Score();
						SoundManager.Instance.PlayEffect("cut_right");
						EffectManager.Instance.Play("FX_spark_01",contactPoint.point, Vector3.zero);
						
						CameraManager.Instance.Shake(0.1f,0.2f);
		            }
		            else
		            {
		                //fail
						scored = true;
						
						EffectManager.Instance.Play("FX_smoke_02",contactPoint.point, Vector3.zero);
						SoundManager.Instance.PlayEffect("cut_wrong");
						CameraManager.Instance.Shake(0.2f, 0.4f);
						
		                // Setting scored before this means a second contact cannot schedule
		                // another fail.
		                Handler.Instance.HandleDelay(() =>
		                {
		                    GameManager.Instance.OnFail();
		                }, 0.5f);
		            }
					
				}else {
					//fail
					scored = true;
					
					EffectManager.Instance.Play("FX_smoke_02",contactPoint.point, Vector3.zero);
					SoundManager.Instance.PlayEffect("cut_wrong");
					CameraManager.Instance.Shake(0.2f, 0.4f);
					
					Handler.Instance.HandleDelay(() =>
					{
						GameManager.Instance.OnFail();
					}, 0.5f);
				}
				
			}else {
				//fail
				scored = true;
				
				EffectManager.Instance.Play("FX_smoke_02",contactPoint.point, Vector3.zero);
				SoundManager.Instance.PlayEffect("cut_wrong");
				CameraManager.Instance.Shake(0.2f, 0.4f);
				
				Handler.Instance.HandleDelay(() =>
				{
					GameManager.Instance.OnFail();
				}, 0.5f);
			}
        }
        else
        {
            // Reached when the board is already scored but no knife has been recorded, so the
            // contact counts as a miss.
            if (this.knife == null)
            {
                scored = true;

                EffectManager.Instance.Play("FX_smoke_02",contactPoint.point, Vector3.zero);
				SoundManager.Instance.PlayEffect("cut_wrong");
				CameraManager.Instance.Shake(0.2f, 0.4f);

                Handler.Instance.HandleDelay(() =>
                {
                    GameManager.Instance.OnFail();
                }, 0.5f);
            }
        }
		
		// The knife is recorded after every knife contact, misses included, so the branch above
		// stays silent afterwards.
		this.knife=knife;
    }
}
