using System.Linq;
using UnityEngine;

public class BasePodMenuMediator : BaseBuildingMenuMediator
{
    protected BuildingArea buildingArea;
    

    public virtual void Init(BuildingArea buildingArea) {
        this.buildingArea = buildingArea;
        InternalInit(buildingArea.transform);        
	}

    public override void Hide() {
        if (buildingArea != null) {
            buildingArea.HideProjector();
        }
        base.Hide();
    }

    /// <summary>
    /// Shows the range of the level the tower would become: level 0 for an empty spot, the next
    /// level for an existing tower, or the current one when already at the top.
    /// </summary>
    protected void ShowAttackRadius(BasePodButtonController arg) {
        var radius = 0f;
        var towerInfo = StaticBaseInformation.GetTowerInfo((arg as PodButtonController).TowerType);

        if (buildingArea.CurrTowerState == null) {
            radius = towerInfo[0].distanceAttack;
        } else {
            radius = buildingArea.CurrTowerState.Value.Value < towerInfo.Count() - 1
                         ? towerInfo[(byte)(buildingArea.CurrTowerState.Value.Value + 1)].distanceAttack
                         : towerInfo[buildingArea.CurrTowerState.Value.Value].distanceAttack;
        }

        buildingArea.ShowProjector(radius);
    }

    protected int GetEnergyCost(TowerType towerType, int level)
	{
        StaticBaseInformation.TowerInfo tI = StaticBaseInformation.GetTowerInfo(towerType);

        // Level 0 or below costs the full base price of level 0.
        if (level <= 0) { return tI[0].EnergyCost; }
        
        // Если уровень башни 1 и 2 то для того чтобы проапгрейдить ее до второго и третьего, нужно найти разницу между степенью цены между следующим
        // и текущим уровнем, т.е. например уровень башни = 1, цена обновления будет равна разнице между ценой [2] и [1] уровнем           
        int i = level - 1;        
        if (i < 0) { i = 0; }
        if (level >= tI.Count()) { i = level = tI.Count() - 1; }

        // Upgrade cost is the difference between cumulative prices, e.g. level 1 priced 100 and
        // level 2 priced 250 gives 150 to reach level 2; past the last level it is 0.
        return tI[(byte)level].EnergyCost - tI[(byte)i].EnergyCost;
    }

    protected int GetSellCost(TowerType towerType, int level)
    {
        StaticBaseInformation.TowerInfo tI = StaticBaseInformation.GetTowerInfo(towerType);

        if (level <= 0) { level = 0; }

        // Sells for 80% of the stored energy price of the current level, truncated, e.g. 125 gives
        // 100.
        return (int) (tI[(byte)level].EnergyCost * 0.8f);
    }
}
