/*
 * Adds mission progress in PlayerPrefs under "mission_" plus the task name, such as
 * "mission_KillBoss".
 */
using UnityEngine;

namespace LANRIDOR
{
	public enum TaskType
	{
		KillPeacefulAnimal,
		KillPredator,
		KillBoss,
	}

	public static class Mission
	{
		public static void Progress(TaskType task, int amount)
		{
			string key = "mission_" + task;
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
		}
	}
}
