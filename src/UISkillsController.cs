/*
 * Runs the four spell buttons in battle. Start orders the assigned buttons by their spell id
 * across StaticBaseInformation.spells, sets each button's cost and puts it in the Normal state.
 * After that, changes in money and in spell locks recompute each affected button's state through
 * isSkillAvailable. A click tries to buy the spell, and a half-second cooldown shared by all four
 * buttons blocks repeated purchases.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISkillsController : MonoBehaviour
{
    private const float cooldownTime = 0.5f;

    [SerializeField] private UiSkillButton powerBoostButton;
    [SerializeField] private UiSkillButton shokerButton;
    [SerializeField] private UiSkillButton inoculationButton;
    [SerializeField] private UiSkillButton antibioticButton;

    private List<UiSkillButton> skills = new List<UiSkillButton>();
    private bool isCoolDown;

    void Start ()
    {
        List<UiSkillButton> buttons = new List<UiSkillButton>();
        buttons.Add(powerBoostButton);
        buttons.Add(shokerButton);
        buttons.Add(inoculationButton);
        buttons.Add(antibioticButton);

        // The nested loop orders buttons by spell id, so ids 2, 0, 3, 1 give the order 0, 1, 2, 3.
        // A button whose id is negative or not below spells.Count is never added, and buttons
        // sharing an id are all kept.
        for (int i = 0; i < StaticBaseInformation.instance.spells.Count; i++)
        {
            foreach( UiSkillButton sb in buttons)
            {
                if(sb.IdInStaticBaseInformation == i)
                {
                    skills.Add(sb);
                }
            }
        }

        for (int i = 0; i < skills.Count; i++)
        {
            skills[i].Init(StaticBaseInformation.instance.spells[skills[i].IdInStaticBaseInformation].cost);
            // Every button starts as Normal, whatever the lock and money state, until the first
            // money or lock event recomputes it.
            skills[i].SetButtonSkillState(BasePodButtonController.PodButtonStates.Normal, StaticBaseInformation.instance.spells[skills[i].IdInStaticBaseInformation].cost);
        }

        OpenLockManeger.i.ChangeLockedSpellWithIndex += OnChangedSpellAvailability;

        Money.i.Changed += OnResourcessChanged;
    }

    private void OnChangedSpellAvailability(int arg)
    {
        // FindAll updates every button tied to the changed spell, in case more than one shares the
        // id.
        foreach (UiSkillButton skill in skills.FindAll(s => s.IdInStaticBaseInformation == arg))
            skill.SetButtonSkillState(isSkillAvailable(arg), StaticBaseInformation.instance.spells[arg].cost);
    }

    void OnResourcessChanged(int arg1, int arg2)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            // Each button's state is computed for its own spell.
            skills[i].SetButtonSkillState(isSkillAvailable(skills[i].IdInStaticBaseInformation), StaticBaseInformation.instance.spells[skills[i].IdInStaticBaseInformation].cost);
        }
    }

    BasePodButtonController.PodButtonStates isSkillAvailable(int indexInSBI)
    {
        SpellInformation spellInfo = StaticBaseInformation.instance.spells[indexInSBI];
        BasePodButtonController.PodButtonStates res;

        // A true result prices the spell in energy, and a false result prices unlocking it in
        // donate money.
        if (OpenLockManeger.TestLockSpell(indexInSBI))
        {
            if (spellInfo.EnergyCost > Money.i.Value)
            {
                // The energy shortfall is converted to immunities, rounded up and clamped to
                // 1..99999, so a quotient of 2.3 costs 3 and 0.2 costs 1.
                int immunitCost = Mathf.Clamp(Mathf.CeilToInt((float)(spellInfo.EnergyCost / Money.convertK)), 1, 99999);
                // When there is too little energy, the button still shows NeedEnergy as long as
                // the immunities can cover the converted cost.
                if (Profile.donateMoney < immunitCost)
                {
                    res = BasePodButtonController.PodButtonStates.Disabled;
                }
                else
                {
                    res = BasePodButtonController.PodButtonStates.NeedEnergy;
                }
            }
            else
            {
                res = BasePodButtonController.PodButtonStates.Normal;
            }
        }
        else
        {
			// An exact match counts as affordable.
			if (spellInfo.donatPrice <= Profile.donateMoney)
			{
				//открыть заклинание
				res = BasePodButtonController.PodButtonStates.NeedUnlock;
			}
			else
			{
				res = BasePodButtonController.PodButtonStates.Disabled;
			}
		}

        return res;
    }

    public void OnPowerBoostButtonClicked()
    {
        TryBuySkill(powerBoostButton.IdInStaticBaseInformation);
    }

    public void OnShockerButtonClicked()
    {
        TryBuySkill(shokerButton.IdInStaticBaseInformation);
    }

    public void OnInoculationButtonClicked()
    {
        TryBuySkill(inoculationButton.IdInStaticBaseInformation);
    }

    public void OnAntibioticButtonClicked()
    {
        TryBuySkill(antibioticButton.IdInStaticBaseInformation);
    }

    void TryBuySkill(int sbiId)
    {
        // The cooldown is shared, so a click on any button within half a second of a purchase is
        // silently dropped.
        if (isCoolDown)
        {
            return;
        }

        SkillCreationUtils.BuySkill(sbiId, false);

        isCoolDown = true;
        // ResetCooldown is found by its name string, so renaming it would leave the cooldown set
        // for good.
        Invoke("ResetCooldown", cooldownTime);
    }

    void ResetCooldown()
    {
        isCoolDown = false;
    }

    void OnDestroy()
    {
        // Both singletons are null-checked because they may already be destroyed when this object
        // is torn down.
        if (OpenLockManeger.i != null)
        {
            OpenLockManeger.i.ChangeLockedSpellWithIndex -= OnChangedSpellAvailability;
        }

        if (Money.i != null)
        {
            Money.i.Changed -= OnResourcessChanged;
        }
    }
}
