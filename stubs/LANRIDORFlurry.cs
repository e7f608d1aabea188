// Stand-in for the Flurry analytics service: logs each event instead of sending it.
public class LANRIDORFlurry
{
	public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();

	public void pSetEventStr(string name)
	{
		UnityEngine.Debug.Log("Flurry event: " + name);
	}
}
