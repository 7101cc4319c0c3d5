/*
 * Destroys its GameObject deadTime seconds after Awake.
 */
using UnityEngine;

public class DeadTime : MonoBehaviour{

	public float deadTime;
	void Awake()
	{
		Destroy(gameObject, deadTime);
	}
}
