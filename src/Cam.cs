using UnityEngine;

public class Cam : MonoBehaviour
{
    void Start()
    {
        float v = 9f / 16f;

        // Forces a 9:16 portrait aspect whatever the screen size.
        Camera.main.aspect = v;
    }
}
