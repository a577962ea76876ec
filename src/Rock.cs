/*
 * The first time the rock hits an object on the Terrain layer, it is detached from its parent.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
	void OnCollisionEnter ( Collision other  ) {
		if (other.gameObject.layer == LayerMask.NameToLayer("Terrain") && transform.parent != null)
		{
			transform.parent = null;
		}
	}
}
