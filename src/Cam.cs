/*
 * Forces the main camera to a 9:16 portrait aspect once at start.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{
    void Start()
    {
        Camera.main.aspect = 9f / 16f;
    }
}
