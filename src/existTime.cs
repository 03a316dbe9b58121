/*
 * Destroys its own game object eTime seconds after it starts.
 */
using UnityEngine;

public class existTime : MonoBehaviour {

	public float eTime = 2;
	void Start () {
		Destroy(gameObject, eTime);
	}

}
