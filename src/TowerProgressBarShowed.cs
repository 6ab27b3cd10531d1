/*
 * Shows tower health as a fill bar driven by the static TowerHpChanged event, clamped to 0..1, and
 * turns it to face the main camera every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerProgressBarShowed : MonoBehaviour
{
    public Image image;
    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        DefenderObject.TowerHpChanged += UpdateProgress;
        // Starts full, so the bar is at 1 before the first health event arrives.
        UpdateProgress(1);
    }

    private void Update()
    {
        rect.LookAt(Camera.main.transform.position);
        rect.localEulerAngles = new Vector3(rect.localEulerAngles.x, 0, 0); // удаление оправдания от камеры
    }

    private void OnDestroy()
    {
        DefenderObject.TowerHpChanged -= UpdateProgress;
    }
    private void UpdateProgress(float progress)
    {
        if (image != null)
            image.fillAmount = Mathf.Clamp(progress, 0, 1);
    }
}
