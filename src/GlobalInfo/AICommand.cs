/*
 * Three public integer fields and no behaviour; all default to zero.
 */
using UnityEngine;

namespace GlobalInfo
{
	public class AICommand  {
		public int pathType;
		public int pathNo;
		public int commandNo;
	}
}
