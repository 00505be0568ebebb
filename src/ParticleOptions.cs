/*
 * A component whose Start is empty, so it adds no behaviour at runtime.
 */
using UnityEngine;

public class ParticleOptions : MonoBehaviour {

	public void Start() {
	}

}
