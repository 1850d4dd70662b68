using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds the home screen buttons. No listeners are attached here.
/// </summary>
public class Home : MonoBehaviour
{
    public Button btnPlay;
    public Button btnShop;
    public Button btnOption;
    public Button btnCoin;
    public Button btnEnergy;
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
