using System.Collections;
using UnityEngine;

public class MovieIntro : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(.5f);
        // Waits half a second, then asks LevelLoader to load scene 1.
        LevelLoader.TryLoad(1);
    }
}
