/*
 * Holds a list of named integer rewards behind a lazily found, cached Instance. Its Awake keeps
 * the object alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameRewardsController : MonoBehaviour
{
    [Serializable]
	public class Reward
	{
		public string name;
		public int value;

		public Reward(string _name, int _value)
		{
			name = _name;
			value = _value;
		}
	}	

	static GameRewardsController instance;
	
	public static GameRewardsController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GameRewardsController>();
			}
			return instance;
		}		
	}	
	
	[Header("Награды за действия. Подгружаются из облака.")]
	public List<Reward> rewards;
	
	void Awake()
	{
		Debug.Log("!! GameRewardsController Awake ===============================");
		// Without this, the rewards list would be lost when a new scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
}
