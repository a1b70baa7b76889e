/*
 * An empty class in the BornToKillandShot namespace with no members.
 */
using UnityEngine;

namespace BornToKillandShot
{
	public class GlobalScript  {
	}
}
