/*
 * Looks up particle units by id and plays or stops them. InitSystem sets up every unit in
 * m_particles and indexes it by Id, so lookups return null before that. StopAll can remember which
 * units were playing so that PlayPreviousActive can restart them, while a scene change stops
 * everything without remembering.
 */
namespace Norvelix
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class ParticleManager : MonoBehaviour, ISystem
	{
		public List<ParticleUnit> m_particles;
		private Dictionary<string, ParticleUnit> m_particleDict = new Dictionary<string, ParticleUnit>();
		private List<ParticleUnit> m_previousActiveParticles = new List<ParticleUnit>();
		
		public void InitSystem(GameEngine gameEngine)
		{
			for(int i = 0; i < m_particles.Count; i++) {
				m_particles[i].Setup();
				// Dictionary.Add throws on a duplicate Id, so unit ids must be unique.
				m_particleDict.Add(m_particles[i].Id, m_particles[i]);
			}
		}
		
		public void StartSystem()
		{
		}
		
		public void OnChangeScene(int index)
		{
			StopAll();
		}
		
		public ParticleUnit GetParticleUnit(string id)
		{
			ParticleUnit particleUnit = null;
			// An unknown id leaves particleUnit null, which the play, stop and IsPlaying wrappers
			// treat as a no-op or false.
			m_particleDict.TryGetValue(id, out particleUnit);
			return particleUnit;
		}
		
		public void PlayParticles(List<string> ids)
		{
			for(int i = 0; i < ids.Count; i++) {
				PlayParticle(ids[i]);
			}
		}
		public void PlayParticle(string id)
		{
			ParticleUnit particleUnit = GetParticleUnit(id);
			if(null != particleUnit)
				particleUnit.PlayParticle();
		}
		
		public void StopParticle(string id)
		{
			ParticleUnit particleUnit = GetParticleUnit(id);
			if(null != particleUnit)
				particleUnit.StopParticle();
		}
		
		public bool IsPlaying(string id)
		{
			ParticleUnit particleUnit = GetParticleUnit(id);
			if(null != particleUnit)
				return particleUnit.IsPlaying();
			return false;
		}
		
		public void StopAll(bool shouldSavePrevious = false)
		{
			for(int i = 0; i < m_particles.Count; i++) {
				if(shouldSavePrevious && m_particles[i].IsPlaying())
					m_previousActiveParticles.Add(m_particles[i]);
				m_particles[i].StopParticle();
			}
		}
		
		public void PlayPreviousActive()
		{
			for(int i = 0; i < m_previousActiveParticles.Count; i++) {
				m_previousActiveParticles[i].PlayParticle();
			}
			// Cleared after replay so the next saving StopAll starts from an empty list.
			m_previousActiveParticles.Clear();
		}
	}
}
