using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Storage;

public class NewBehaviourScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
