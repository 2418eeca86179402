using UnityEngine;

namespace jalriNor.Unity
{
	/// <summary>
	/// Turns its object by velocity, in degrees a second about each local axis.
	/// </summary>
	public class GameObjectRotater : MonoBehaviour
	{
		public Vector3 velocity;

		void Update ()
		{
			transform.Rotate (velocity * Time.deltaTime);
		}
	}
}
