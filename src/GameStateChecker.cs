/*
 * Turns GBNHZshow interval ads on or off depending on whether the current game state is one of
 * those listed in gameStates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using LANRIDOR;

public class GameStateChecker : MonoBehaviour
{
	public List<GameManager.GameState> gameStates;

	void Start()
	{
		// The check is case-sensitive; other scenes are treated once as Shop and never subscribe
		// to changes.
		if (SceneManager.GetActiveScene().name.Contains("game"))
		{
			OnGameStateChanged(GameManager.Instance.state);
			GameManager.Instance.GameStateChanged += OnGameStateChanged;
		}
		else
		{
			OnGameStateChanged(GameManager.GameState.Shop);
		}
		
	}

	void OnGameStateChanged(GameManager.GameState state)
	{
		bool inGameState = gameStates.Contains(state);
		
		GBNHZshow.Instance.SetGameSceneFlag(inGameState);
		
		if (inGameState)
		{
			GBNHZshow.Instance.StartIntervalAd();
		}
		else
		{
			GBNHZshow.Instance.PauseIntervalAd();
		}
	}
}
