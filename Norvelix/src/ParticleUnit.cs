/*
 * Wraps the ParticleSystems under this object. Setup caches them, play and stop toggle their
 * emission together with the object's active state, and Update deactivates the object once none of
 * them is alive. Before Setup the array is empty, so playing only activates the object.
 */
namespace Norvelix
{
	using UnityEngine;
	
	public class ParticleUnit : MonoBehaviour
	{
		public string Id;

		private int m_loopCount;
		
		private ParticleSystem[] m_particleSystems = new ParticleSystem[0];

		public void Setup()
		{
			m_particleSystems = GetComponentsInChildren<ParticleSystem>();
		}
		
		public void SetPosition(Vector3 pos)
		{
			transform.position = pos;
		}
		
		public void PlayParticle()
		{
			gameObject.SetActive(true);
			foreach (var particleSystem in m_particleSystems) {
				var em = particleSystem.emission;
				em.enabled = true;
			}
		}
		
		public void StopParticle()
		{
			if(m_particleSystems != null) {
				foreach (var particleSystem in m_particleSystems) {
					var em = particleSystem.emission;
					em.enabled = false;
				}

				gameObject.SetActive(false);
			}
		}
		
		public bool IsPlaying()
		{
			foreach (var particleSystem in m_particleSystems) {
				if(particleSystem.isPlaying)
					return true;
			}
			return false;
		}
		
		void Update()
		{
			// With no particle systems the flag stays true, so an activated unit is switched off
			// on its next Update.
			bool shouldDisable = true;
			foreach (var particleSystem in m_particleSystems) {
				if(particleSystem.IsAlive())
					shouldDisable = false;
			}
			if(shouldDisable)
				gameObject.SetActive(false);
		}
	}
}
