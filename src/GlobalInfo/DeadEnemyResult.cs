/*
 * Pairs a name string with a boolean, both set through the constructor.
 */
using UnityEngine;

namespace GlobalInfo
{
	public class DeadEnemyResult
	{
		public string name;
		public bool shootstate;
		
		public DeadEnemyResult(string eName, bool Shootstate) {
			name = eName;
			shootstate = Shootstate;
		}
	}
}
