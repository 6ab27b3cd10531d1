/*
 * Sets a scrollbar's size as a fill value and shows this object each time a value arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParameterBarShowed : MonoBehaviour
{
    [SerializeField]
    private Scrollbar bar;
    public void SetValue (float val)
    {
        gameObject.SetActive(true);
        // With no assigned scrollbar, it uses the first one among the children.
        if (bar == null)
        {
            bar = gameObject.GetComponentInChildren<Scrollbar>();
        }
        bar.size = val;
    }
    public void SetVisible (bool v)
    {
        gameObject.SetActive(v);
    }
}
