/*
 * Shows an ability's chance, time and power in optional text labels, activating this object to
 * show it and deactivating it to hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityShowed : MonoBehaviour
{
    public Abilities type;
    [Space(10)]
    public Text persent;
    public Text time;
    public Text power;
    public void Show (Ability ability)
    {
        gameObject.SetActive(true);
        // Each label may be left unassigned, and then it is skipped.
        if (persent != null)
        {
            persent.text = ability.chance + "%";
        }
        if (time != null)
        {
            time.text = ability.time.ToString();
        }
        if (power != null)
        {
            power.text = ability.power.ToString();
        }
    }

    public void Hide ()
    {
        gameObject.SetActive(false);
    }
}
