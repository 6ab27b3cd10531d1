/*
 * Cycles the sprites of texturesList through an Image on a canvas bound to the camera tagged
 * ShowContentCameraTag, and destroys its own object when no such camera exists. Start launches the
 * coroutine, which swaps the sprite every changeRate seconds until the Image is gone; disabling
 * the component stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Defibrilator : MonoBehaviour
{   
    [SerializeField]
    private Image sprite;
    [SerializeField]
    private List<Sprite> texturesList;
    [SerializeField]
    private Canvas canvas;
    private int imageIndex = 0;

    private const float changeRate = 0.1f;

    private void Start()
    {
        var cameraObj = GameObject.FindGameObjectWithTag("ShowContentCameraTag");

        if (cameraObj == null)
        {
            GameObject.Destroy(gameObject);
            return;
        }
        
        canvas.worldCamera = cameraObj.GetComponent<Camera>();      

        StartCoroutine(ChangeImages());
    }

    IEnumerator ChangeImages()
    {
        while (sprite)
        {
            // Wraps after the last sprite: with three sprites the order is 0, 1, 2, 0.
            if (imageIndex == texturesList.Count)
            {
                imageIndex = 0;
            }
            sprite.sprite = texturesList[imageIndex];
            imageIndex = imageIndex + 1;
            yield return new WaitForSeconds(changeRate);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
