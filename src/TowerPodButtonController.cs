/// <summary>
/// Tags a pod button with the defence system it activates, set through Init.
/// </summary>
public class TowerPodButtonController : BasePodButtonController
{
    public DefenderObject.DefendSystem DefendSystemType { get; private set; }

    public void Init(DefenderObject.DefendSystem defendSystemType) { 
        DefendSystemType = defendSystemType;
    }
}
