/*
 * Lists the bows and lets the player pick one. A click on an owned bow makes it the bow in use; a
 * click on any other bow first checks its price against the coins, then adds the bow, takes the
 * coins and makes it the bow in use. After each successful click the user is saved and every label
 * is redrawn. The back button hides the shop and shows the home screen with its MainButton popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Stores
{
    /// <summary>
    /// One entry per bow. An owned bow is used at a click; another is bought with coins and used.
    /// Bow 0 is free.
    /// </summary>
    public class Shop : MonoBehaviour
    {
        public Button[] btnBows;
        public Text[] txtBows;
        public Button btnBack;

        void Start()
        {
            for (int i = 0; i < btnBows.Length; i++)
            {
                // A copy made inside the loop, so each listener keeps its own index; a lambda over
                // i would share the one loop variable and see btnBows.Length after the loop.
                int bow = i;
                btnBows[i].onClick.AddListener(() => ClickBow(bow));
            }
            btnBack.onClick.AddListener(() =>
            {
                SoundManager.Instance.Play("Click");
                Show(false);
                UIManager.Instance.Show(true);
                UIManager.Instance.ShowPopup("MainButton");
            });
        }

        /// <summary>
        /// Rises linearly with the index: bow 0 costs 0 and bow 3 costs 300.
        /// </summary>
        public static int Price(int bow)
        {
            return bow * 100;
        }

        void ClickBow(int bow)
        {
            SoundManager.Instance.Play("Click");
            User mine = UserManager.Instance.Mine;
            if (!mine.bows.Contains(bow))
            {
                if (mine.coin < Price(bow))
                {
                    UIManager.Instance.notification.SetMessenge("You have not enought coin!");
                    return;
                }
                mine.bows.Add(bow);
                // UpdateCoin also saves and refreshes the coin label, before the save and redraw
                // below.
                mine.UpdateCoin(-Price(bow));
            }
            mine.bowUsing = bow;
            mine.Save();
            ShowBows();
        }

        void ShowBows()
        {
            User mine = UserManager.Instance.Mine;
            for (int i = 0; i < txtBows.Length; i++)
            {
                Bow bow = Bow.GetBow(i);
                // With bowUsing 2 and bows {0, 2}, bow 2 reads "Using", bow 0 "Use" and bow 1 "100
                // coins".
                string state = mine.bowUsing == i ? "Using" : mine.bows.Contains(i) ? "Use" : Price(i) + " coins";
                txtBows[i].text = "Bow " + i + " range " + bow.range + " speed " + bow.shotSpeed + ": " + state;
            }
        }

        public void Show(bool show = true)
        {
            gameObject.SetActive(show);
            if (show)
            {
                ShowBows();
            }
        }
    }
}
