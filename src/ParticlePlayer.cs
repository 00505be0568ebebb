/*
 * Emits bursts of particles with random size, lifetime and direction at a screen point, and plays
 * a sound at a random pitch. SetCamera must be called before emitting, since screen points are
 * converted through that camera.
 */
using UnityEngine;
using System;

public class ParticlePlayer : MonoBehaviour {

	private Camera particleCamera;
	private ParticleSystem ps;
	private AudioSource audioSource;

	public float maxSpeed = 5;
	public float minSpeed = 1;

	public float maxSize = 2;
	public float minSize = 1;

	public float maxLife = 2;
	public float minLife = 1;

	public int maxEmit = 10;
	public int minEmit = 2;

	public float maxPitch = 1.5f;
	public float minPitch = 0.5f;

	public AudioClip audioEffect;

	[Range(0.0f, 1.0f)]
	public float colourLevel = 1.0f;

	public bool randomiseColour = false;
	public Material[] materials;
	 
	void Start () {
		// Until Start runs, these are null, and emitting or playing sound returns without effect.
		ps = GetComponent<ParticleSystem>();
		audioSource = GetComponent<AudioSource>();
	}
	
	public void SetCamera (Camera particleCamera) {
		this.particleCamera = particleCamera;
	}

	public void EmitParticles2(Vector3 position) {
		if (ps == null) { 
			return;
		}

		Vector3 pos = particleCamera.ScreenToWorldPoint(position);

		int activeTouches = Mathf.Max(Input.touchCount, 1);
		// Splits maxEmit across the current touches but never goes below minEmit: 10 over 3
		// touches gives 3, and 10 over 6 touches gives 1, which is raised to 2.
		int partsForEachTouch = maxEmit / activeTouches;
		partsForEachTouch = Mathf.Max(minEmit, partsForEachTouch);

		for (int i = 0; i < partsForEachTouch; i++) {
			// Each particle sits i plus 2 plus a random fraction beyond this object's z, so
			// successive particles get distinct depths.
			pos.z = transform.position.z + i + 2 + UnityEngine.Random.value;

			float angle = UnityEngine.Random.value * 360f;
			float speed = UnityEngine.Random.value * (maxSpeed-minSpeed) + minSpeed;
			float size = UnityEngine.Random.value * (maxSize-minSize) + minSize;
			float life = UnityEngine.Random.value * (maxLife-minLife) + minLife;

			// Speed is split along the random angle, and the same angle also sets the particle's
			// rotation.
			Vector3 velo = new Vector3(speed * (float)Math.Cos(angle * Mathf.Deg2Rad), 
									   speed * (float)Math.Sin(angle * Mathf.Deg2Rad), 
									   0);

			ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
			emitParams.position = pos;
			emitParams.velocity = velo;
			emitParams.startSize = size;
			emitParams.startLifetime = life;
			emitParams.rotation = angle;

			ps.Emit(emitParams, 1);
		}
	}

	public void PlayParticleSound() {
		if (audioSource == null) { 
			return;
		}

		audioSource.pitch = UnityEngine.Random.Range(minPitch, maxPitch);
		audioSource.PlayOneShot(audioEffect);
	}

	public bool IsPlaying() {
		return ps.isPlaying;
	}
}
