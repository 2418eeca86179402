/*
 * A score item that splits apart when a knife hits it. Reset restores the whole model and hides
 * the parts with zeroed transforms. The first knife trigger before scoring hides the whole model,
 * scores, and plays an effect and a sound. On high-level systems it also throws the parts.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

/** 自定义的积分道具 */
public class FruitsScoreItem : AbsScoreItem {

	public Transform topTrans;
	public GameObject wholeGo;
	public List<GameObject> partGos = new List<GameObject>();

	public override void Reset() {
		base.Reset();
		wholeGo.active = true;
		wholeGo.transform.localPosition = Vector3.zero;
		wholeGo.transform.localEulerAngles = Vector3.zero;
		for (int i = 0; i < partGos.Count; ++i) {
			GameObject partGo = partGos[i];
			partGo.SetActiveRecursively(false);
			partGo.transform.localPosition = Vector3.zero;
			partGo.transform.localEulerAngles = Vector3.zero;
		}
	}

	public override void OnTriggerEnter(Collider other) {
		base.OnTriggerEnter(other);
		AbsKnife knife = other.gameObject.GetComponent<AbsKnife>();
		// Colliders without an AbsKnife, and any hit after scored is set, are ignored.
		if (!scored && knife != null) {
			knife.SetColliderIsTrigger(true);
			wholeGo.active = false;

			if (SysInfoManager.IsSysLevelHigh) {
				for (int i = 0; i < partGos.Count; ++i) {
					GameObject partGo = partGos[i];
					partGo.SetActiveRecursively(true);
					Rigidbody[] rbs = partGo.GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody rb in rbs) {
						// Velocity is small and never downward (y from 0 to 0.2); spin reaches up
						// to 10 on each axis.
						rb.velocity = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0f, 0.2f), Random.Range(-0.3f, 0.3f));
						rb.angularVelocity = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f, 10f));
					}
				}
			}

			SingletonScript<EffectManager>.Instance.Play("FX_waterspark_red", _transform.position, _transform.eulerAngles, null, 1f);

			Score();

			// Play sound
			SingletonScript<SoundManager>.Instance.PlayEffect("fruit", false);
		}
	}
}
