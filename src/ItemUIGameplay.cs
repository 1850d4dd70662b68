using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the remaining count for one bonus type.
/// </summary>
public class ItemUIGameplay : MonoBehaviour
{
    public Bonus.Type type;
    public Text txtNumber;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetNumber(int number) {
        txtNumber.text = number + string.Empty;
    }
}
