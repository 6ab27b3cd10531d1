/*
 * Marks its GameObject in Awake so that it survives scene loads.
 */
using UnityEngine;

public class DontDestroyer : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
