/*
 * Registered engine system whose lifecycle hooks do nothing; it only activates or deactivates its
 * listed particle camera objects together on request.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Norvelix
{
    public class CameraManager : MonoBehaviour, ISystem
    {
        public List<GameObject> m_particleCameraObjs = new List<GameObject>();

        public void InitSystem(GameEngine gameEngine)
        {
        }

        public void StartSystem()
        {
        }

        public void OnChangeScene(int index)
        {
        }

        public void ShowParticleCamera(bool flag)
        {
            for(int i = 0; i < m_particleCameraObjs.Count; ++i)
            {
                m_particleCameraObjs[i].SetActive(flag);
            }
        }
    }
}
