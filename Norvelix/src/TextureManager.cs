/*
 * InitSystem builds a name-to-sprite lookup from the sprites loaded from Resources under each
 * atlas texture's name, then from a list of loose sprites. GetSprite answers queries from that
 * lookup. StartSystem and OnChangeScene do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norvelix
{
    public class TextureManager : MonoBehaviour, ISystem
    {
        public Texture2D[] m_atlases;
        public Sprite[] m_nonAtlases;

        public Dictionary<string, Sprite> m_spriteLists = new Dictionary<string, Sprite>();

        public void InitSystem(GameEngine gameEngine)
        {
            foreach (var atlas in m_atlases)
            {
                // The atlas texture supplies only its name, which is used as the load path under a
                // Resources folder.
                Sprite[] sprites = Resources.LoadAll<Sprite>(atlas.name);

                foreach (Sprite sprite in sprites)
                {
                    // Dictionary.Add throws on a repeated key, so sprite names must be unique
                    // across all atlases and loose sprites.
                    m_spriteLists.Add(sprite.name, sprite);
                }
            }

            for (int i = 0; i < m_nonAtlases.Length; i++)
            {
                m_spriteLists.Add(m_nonAtlases[i].name, m_nonAtlases[i]);
            }
        }

        public void StartSystem()
        {
        }

        public void OnChangeScene(int index)
        {
        }

        public Sprite GetSprite(string spriteName)
        {
            // A null, empty or unknown name all return null.
            if (string.IsNullOrEmpty(spriteName))
            {
                return null;
            }

            Sprite s = null;

            if (m_spriteLists.TryGetValue(spriteName, out s))
            {
                return s;
            }

            return null;
        }
    }
}
