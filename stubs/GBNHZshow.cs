// Stand-in for the GBNHZ interval ad service: keeps the game scene flag and whether the interval runs, logs them, shows no ad.
public class GBNHZshow
{
	public static GBNHZshow Instance { get; } = new GBNHZshow();

	public bool gameSceneFlag;
	public bool intervalRunning;

	public void SetGameSceneFlag(bool flag)
	{
		gameSceneFlag = flag;
		UnityEngine.Debug.Log("GBNHZshow: game scene flag " + flag);
	}

	public void StartIntervalAd()
	{
		intervalRunning = true;
		UnityEngine.Debug.Log("GBNHZshow: interval ad started");
	}

	public void PauseIntervalAd()
	{
		intervalRunning = false;
		UnityEngine.Debug.Log("GBNHZshow: interval ad paused");
	}
}
