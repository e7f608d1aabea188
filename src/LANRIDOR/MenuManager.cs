/*
 * A menu-side, read-only view of the PlayerPrefs keys that GameManager writes.
 */
using UnityEngine;

namespace LANRIDOR
{
	public class MenuManager : MonoBehaviour
	{
		public int scores;
		public int crystals => PlayerPrefs.GetInt("crystals");
		public int xp => PlayerPrefs.GetInt("xp");
	}
}
