using UnityEngine;

public class HpBar : MonoBehaviour
{
    const float timeForHpbarVisible = 5;

    #region inspector

    [SerializeField]
    Transform maxValueTransform;

    [SerializeField]
    Transform currentValueTransform;

    #endregion

    Vector3 startScale;

    void Awake()
    {
        // The full width is taken from the bar's scale at Awake, so the prefab must start at 100%.
        startScale = currentValueTransform.localScale;
    }

    /// <summary>
    /// Set persants, value 0..1
    /// </summary>
    public void SetPercent(float persants)
    {
        //Начальная позиция полоски, сохраняем для корректного перемещения после установки новой ширины
        float oldLocalPos = currentValueTransform.localPosition.x - (currentValueTransform.localScale.x / 2);

        //Назначаем новую ширину
        currentValueTransform.localScale = new Vector3(startScale.x * persants, startScale.y, startScale.z);

        //Разница позиции левого края полоски относительно разницы прошлой и прежней позиции полосы
        float Offset = (currentValueTransform.localPosition.x - (currentValueTransform.localScale.x / 2)) - oldLocalPos;

        //Перемещаем полоску в соответствии со сдвигом
        currentValueTransform.localPosition = new Vector3(currentValueTransform.localPosition.x - Offset,
            currentValueTransform.localPosition.y, currentValueTransform.localPosition.z);
    }

    [ContextMenu("Tesst 10")]
    public void Test10()
    {
        SetPercent(0.1f);
    }

    [ContextMenu("Tesst 30")]
    public void Test30()
    {
        SetPercent(0.3f);
    }

    [ContextMenu("Tesst 50")]
    public void Test50()
    {
        SetPercent(0.5f);
    }

    [ContextMenu("Tesst 100")]
    public void Test100()
    {
        SetPercent(1);
    }
}
