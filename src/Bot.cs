using UnityEngine;

public class Bot : Animal
{
	public Transform spawnPoint;
	
	void OnDestroy()
	{
		// Frees the spawn point so BotManager can refill it.
		if (BotManager.Instance != null)
			BotManager.Instance.RemoveBot(this);
	}
}
