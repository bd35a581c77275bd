/*
 * One line segment of the board, tied to a move between two cells. Rendering shows it and picks
 * its sprite by colour index, clamped into the sprite list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Norvelix
{
	public class GridBoardLine : MonoBehaviour
	{
		public GridBoardMoveData m_moveData;
		public Image m_image;
		public List<Sprite> m_sprites = new List<Sprite>();

		public void SetShow(bool flag)
		{
			gameObject.SetActive(flag);
		}

		public void Render(int colorIdx)
		{
			SetShow(true);

			int spriteIdx = Mathf.Clamp(colorIdx, 0, m_sprites.Count - 1);

			m_image.sprite = m_sprites[spriteIdx];
		}
	}
}
