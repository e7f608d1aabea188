/*
 * Writes the scores, crystals or xp count into a UI Text every frame. The value comes from the
 * GameManager if one exists, and otherwise from the MenuManager.
 */
using UnityEngine;

using UnityEngine.UI;

namespace LANRIDOR
{
    public class CounterUpdater : MonoBehaviour
    {
        public CounterType counterType;

        private MenuManager mm;
        private GameManager gm;
        private bool isGame;

        private Text text;

        private void Start()
        {
            mm = FindObjectOfType<MenuManager>();
            gm = FindObjectOfType<GameManager>();

            // Decided once at Start, so a GameManager that appears later is not used.
            if (gm != null)
            {
                isGame = true;
            }

            text = GetComponent<Text>();
        }

        private void Update()
        {
            // Counter types other than these three leave the text unchanged.
            if (counterType == CounterType.Scores)
            {
                text.text = isGame ? gm.scores.ToString () : mm.scores.ToString();
            }
            else if (counterType == CounterType.Crystals)
            {
                text.text = isGame ? gm.crystals.ToString() : mm.crystals.ToString();
            }
            else if (counterType == CounterType.Xp)
            {
                text.text = isGame ? gm.xp.ToString() : mm.xp.ToString();
            }

        }

    }
}
