/*
 * FlipCoin logs a random value from 0 to 1 and returns true only when that value exceeds 0.5.
 */
using UnityEngine;

namespace Lib{
	public class RND
	{
		public RND ()
		{
		}

		public static bool FlipCoin(){
			var g = UnityEngine.Random.value;
			Debug.Log (g);
			return g>0.5f;
		}
	}
}
