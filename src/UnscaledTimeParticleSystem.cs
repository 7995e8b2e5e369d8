/*
 * Steps the attached particle system, children included, by unscaled frame time whenever
 * Time.deltaTime isn't exactly 1, pausing its normal playback first.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class UnscaledTimeParticleSystem : MonoBehaviour
{
    private ParticleSystem particles;

	void Awake()
	{
		particles = GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if (Time.deltaTime != 1)
		{
			particles.Pause(true);
			particles.Simulate(Time.unscaledDeltaTime, true, false);
		}
	}
}
