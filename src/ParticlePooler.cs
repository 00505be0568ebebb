/*
 * Builds a pool of ParticlePlayer instances under poolContainer. While the pool is non-empty, it
 * turns screen touches into rate-limited bursts and sounds through the first pooled player.
 * StartParticles must run before any effect appears, and EndParticles destroys the pool, which
 * stops Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticlePooler : MonoSingleton<ParticlePooler> {

	public ParticlePlayer particlePrefab;
	public GameObject poolContainer;
	public Camera particleCamera;

	public float minTimeForInput = 2.0f;
	public float minSoundTimeForInput = 2.0f;
	/// <summary>
	/// Both timers count up every frame; an emission or sound happens only after its timer passes
	/// its minimum, which then resets it.
	/// </summary>
	private float minInputTimer = 0.0f;
	private float minSoundInputTimer = 0.0f;

	private List<ParticlePlayer> particlePool = new List<ParticlePlayer>();
	public void StartParticles() {
		StartCoroutine(CreateParticlePools());
	}

	public void EndParticles() {
		DestroyParticles();
	}

	private void DestroyParticles() {
		for (int i = 0; i < particlePool.Count; i++) {
			Destroy(particlePool[i].gameObject);
		}
		particlePool.Clear();
	}

	public int noOfSystems = 1;
	IEnumerator CreateParticlePools(){
		for (int i = 0; i < noOfSystems; i++) {
			GameObject go = Instantiate(particlePrefab).gameObject;
			ParticlePlayer player = go.GetComponent<ParticlePlayer>();
			player.SetCamera(particleCamera);
			go.transform.SetParent(poolContainer.transform);
			go.transform.position = poolContainer.transform.position;

			particlePool.Add(player);

			// Yield every other iteration
			if (i % 2 == 0) {
				// Yields after even indices: the first frame creates one instance, and later
				// frames create two each.
				yield return null;
			}
		}
	}

	private ParticlePlayer GetParticlePlayer() {
		for (int i = 0; i < particlePool.Count; i++) {
			ParticlePlayer pl = particlePool[i];

			if (!pl.IsPlaying()) { 
				return pl;
			} 
		}

		return null;
	}

	private ParticlePlayer GetParticlePlayerOrientation() {
		DeviceOrientation orientation = Input.deviceOrientation;
		return particlePool[(int)orientation];
	}

	void Update() {
		if (particlePool.Count == 0) {
			return;
		}

		minInputTimer += Time.deltaTime;
		minSoundInputTimer += Time.deltaTime;

		if (Input.touchCount > 0) {
			ParticlePlayer ply = particlePool[0];

			if (ply != null) {
				if (minInputTimer > minTimeForInput) {
					minInputTimer = 0;
					// Every touch gets its own burst in the same frame, each sized by
					// EmitParticles2's per-touch split.
					for (int i = 0; i < Input.touchCount; i++) {
						Touch touch = Input.GetTouch(i);
						ply.EmitParticles2(touch.position);
					}
				}

				if (minSoundInputTimer > minSoundTimeForInput) {
					minSoundInputTimer = 0;
					ply.PlayParticleSound();
				}
			}
		}
	}
}
