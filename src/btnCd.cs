/*
 * Shows a cooldown as a fill on its Image and locks the parent button until the timer set by
 * SetTimer has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour
{
    public float CD_multiplier = 1f;
    public float timer;
    public float duration;
    public float startTimer;
    private Button button;
    public int water;
    public int energy;

    void Start()
    {
        button = transform.parent.GetComponent<Button>();
    }

    void LateUpdate()
    {
        if (timer > Time.time)
        {
            this.GetComponent<Image>().enabled = true;
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }

        // Remaining fraction: 4 seconds with multiplier 0.5 gives a duration of 2, so one second
        // later the fill is 0.5.
        GetComponent<Image>().fillAmount = (timer - Time.time) / duration;

    }

    public void SetTimer(float seconds)
    {
        duration = seconds * CD_multiplier;
        startTimer = Time.time;
        timer = Time.time + duration;
    }
}
