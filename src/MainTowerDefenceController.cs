/*
 * Opens and closes the defence-system menu when the main tower's collider is tapped. A tap
 * anywhere else, or a second tap on the tower, hides any open menu. A new menu opens only on a tap
 * on the tower while no menu is open and the game is not paused. The tap subscription lasts from
 * OnEnable to OnDisable.
 */
using UnityEngine;

public class MainTowerDefenceController : MonoBehaviour
{
    [SerializeField] private Collider cachedCollider;

    private TowerMenuMediator currentMediator;

    private void OnEnable()
    {
        MouseClickEvent.Tapped += OnTapped;
    }

    private void OnTapped(Vector2 arg1, Collider arg2) {
        
        if (arg2 != cachedCollider) {
            if (currentMediator != null) {
                currentMediator.Hide();
                currentMediator = null;
            }
            return;
        }
        
        if (currentMediator != null) {
            currentMediator.Hide();
            currentMediator = null;
            return;
        }
        
        if (PauseManager.IsPaused) {
	        return;
        }
        
        if (currentMediator == null)
        {
            currentMediator = ApplicationManager.Instance.UIManager.ShowDialog<TowerMenuMediator>();
            currentMediator.Init(this);
            currentMediator.Show();
        }		
    }

    private void OnDisable() {
        MouseClickEvent.Tapped -= OnTapped;
    }
}
