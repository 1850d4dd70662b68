// Stand-in for the rewarded-ad service (AdmodManager, over the AdMob SDK). No ad network here: the
// ad counts as watched at once, and the x2Coin reward calls X2Coin on the game-over popup.
using UnityEngine;

public class AdmodManager : MonoBehaviour
{
    public enum Type { x2Coin }

    public static AdmodManager instance;

    public static AdmodManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(AdmodManager)) as AdmodManager;
            }
            return instance;
        }
    }

    public void ShowAdmodReward(Type type)
    {
        if (type == Type.x2Coin)
        {
            GamePlayManager.Instance.popupGameOver.X2Coin();
        }
    }
}
