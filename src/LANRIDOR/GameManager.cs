/*
 * Holds the running game's state: a static Instance set in Awake, scores as a plain field, and
 * crystals and xp read from and written to PlayerPrefs, so they outlive the scene. Setting state
 * raises GameStateChanged every time, even when the value is unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
	public class GameManager : MonoBehaviour
	{
		public enum GameState
		{
			Shop,
			Game,
			Lose,
		}

		public static GameManager Instance;

		// Set by the host before the scene starts; without it the cloud sheets are not read.
		public static string balanceSheetId;

		public int standartReward;
		public int paidVersionStartMoney;

		public int scores;

		public Text infoText;

		public event System.Action<GameState> GameStateChanged;

		private GameState _state = GameState.Game;

		public GameState state
		{
			get { return _state; }
			set
			{
				_state = value;
				if (GameStateChanged != null)
					GameStateChanged(value);
			}
		}

		public int crystals
		{
			get { return PlayerPrefs.GetInt("crystals"); }
			set { PlayerPrefs.SetInt("crystals", value); }
		}

		public int xp
		{
			get { return PlayerPrefs.GetInt("xp"); }
			set { PlayerPrefs.SetInt("xp", value); }
		}

		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			if (CloudHelper.Instance != null)
				CloudHelper.Instance.LoadData();
		}

		public void AddMoney(int money)
		{
			// Goes through the crystals property, so one PlayerPrefs read and one write.
			crystals += money;
		}

		public void Lose()
		{
			state = GameState.Lose;
		}

		public void ShowInfo(string text)
		{
			infoText.text = text;
			Debug.Log(text);
		}
	}
}
