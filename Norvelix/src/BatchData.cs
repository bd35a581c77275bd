/*
 * Serializable list of ints, copied from the given list when constructed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Norvelix
{
	[System.Serializable]
	public class BatchData  
	{
		public List<int> m_values;

		public BatchData(List<int> values){
			m_values = new List<int>(values);
		}
	}
}
