using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's overlays: a full-screen fader, the damage flash and a progress bar.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController Instance;
	
	public Image fader;
	public Image damageFader;
	public Image progressIcon;
	public Image progressBar;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void FadeTo(Color color, float time)
	{
		Color from = fader.color;
		StartCoroutine(Animate(time, false, t => fader.color = Color.Lerp(from, color, t)));
	}
	
	public void ShowProgressBar(Sprite icon, float from, float to, float time, bool realtime)
	{
		progressIcon.sprite = icon;
		progressBar.gameObject.SetActive(true);
		
		StartCoroutine(Animate(time, realtime, t =>
		{
			progressBar.fillAmount = Mathf.Lerp(from, to, t);
			if (t >= 1f)
				progressBar.gameObject.SetActive(false);
		}));
	}
	
	/// <summary>
	/// Steps t from 0 to 1 over time, in real time when asked, since a paused game has no scaled time.
	/// </summary>
	private IEnumerator Animate(float time, bool realtime, Action<float> step)
	{
		float start = realtime ? Time.realtimeSinceStartup : Time.time;
		float t = 0f;
		
		while (t < 1f)
		{
			t = Mathf.Clamp01(((realtime ? Time.realtimeSinceStartup : Time.time) - start) / time);
			step(t);
			yield return null;
		}
	}
}
