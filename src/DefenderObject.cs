/*
 * Keeps the main tower's health and its defend systems as mostly static state, reached through a
 * scene instance. Enemy and antibiotic damage lower HP and raise change, death and sound effects,
 * but when any handler listens to onGetDamage the damage is passed to it and HP is left alone.
 * Upgrade levels are loaded lazily from OpenLockManeger, bought with donateMoney and saved back.
 * Activation spends energy, spawns a prefab whose IDefendSystem component fills a slot indexed by
 * the enum value, starts a cooldown, and empties the slot when that component reports it was
 * destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefenderObject : MonoBehaviour
{
    private const string mainTowerTag = "MainTower";

	private static DefenderObject thisComponent;

    /// <summary>
    /// Looks the instance up again whenever the cache is null; by Unity's overloaded equality a
    /// destroyed component also compares null.
    /// </summary>
    public static DefenderObject i
	{
		get
		{
			if (thisComponent == null)
			{
				thisComponent = FindObjectOfType<DefenderObject>();
			}
			return thisComponent;
		}
		private set { thisComponent = value;}
	}

	/// <summary>
	/// Each non-null enemy passed to ApplyEnemyDamage is appended, even one then rejected as too
	/// far, and duplicates are kept; this class never removes entries.
	/// </summary>
	public static List<AI_Enemy> EnemiesAttackedDefenderObject = new List<AI_Enemy>();

	public static float HP { get; private set; }

    /// <summary>
    /// Percentage of max HP, e.g. HP 25 of 100 gives 25; it is 0 with no instance or before Awake
    /// sets maxHP.
    /// </summary>
    public static float power
	{
		get
		{
			if(i == null || i.maxHP == 0)
			{
				return 0;
			}
			return 100 * HP / i.maxHP;
		}
	}

	private float maxHP;

	private AudioSource sound;

	public float soundTime = 0.8f;

	[SerializeField]
	private Vector3[] patrolPoints;

	private const float InstantiateInterval = 30f;

	private Dictionary<DefendSystem, float> defendActivateTime = new Dictionary<DefendSystem, float>();

    private static readonly DefendSystem[] _defendSystemTypes = (DefendSystem[])Enum.GetValues(typeof(DefendSystem));

    /// <summary>
    /// Pre-sized with one null slot per enum member, so slots can be indexed by the enum's byte
    /// value; this needs the values to run 0 to count-1.
    /// </summary>
    private readonly List<IDefendSystem> _defenseSystemActingList =
		new List<IDefendSystem>(new IDefendSystem[Enum.GetValues(typeof(DefendSystem)).Length]);

	public static event Action<float> TowerHpChanged;

	public static event Action<float> onGetDamage;

	public static event Action onDeath;

	public static event Action<DefendSystem, byte> UpgradeStateChanged;

	public static event Action<DefendSystem, bool> ActiveStateChanged;

	public static void ApplyEnemyDamage(float damage, AI_Enemy enemy = null)
	{
		if (enemy == null)
		{
			return;
		}

		EnemiesAttackedDefenderObject.Add(enemy);

		// Needs Tower from Awake; a hit from more than 3 units away is logged in debug builds and
		// dropped.
		if (Vector3.Distance(i.Tower.position, enemy.transform.position) > 3)
		{
			if (Debug.isDebugBuild)
			{
				Debug.LogWarning("моб слишком далеко " + enemy.name + " " + enemy.transform.position);
			}
			return;
		}

        // Any subscriber takes over the damage: HP, sound and TowerHpChanged are skipped.
        if (DefenderObject.onGetDamage != null)
		{
            DefenderObject.onGetDamage(damage);
			return;
		}
		if (HP <= 0)
		{
			return;
		}
		HP -= damage;
        // Later hits stop at the HP check above, so onDeath is not raised again while HP stays at
        // or below 0.
        if (HP <= 0 && DefenderObject.onDeath != null)
		{
            DefenderObject.onDeath();
		}
		if (i.sound != null)
		{
			i.PlaySound();
		}
        if (DefenderObject.TowerHpChanged != null)
		{
            // HP can go below 0, e.g. HP 10 hit by 30 reports -20/100 = -0.2.
            DefenderObject.TowerHpChanged(HP / i.maxHP);
		}
	}

	public static void ApplyAntibioticDamage(float damage)
	{
        if (DefenderObject.onGetDamage != null)
		{
            DefenderObject.onGetDamage(damage);
			return;
		}
		if (HP <= 0)
		{
			return;
		}
		HP -= damage;
		// Antibiotic damage cannot kill: HP 5 hit by 10 ends at 1, and onDeath is never raised
		// here.
		if (HP < 1)
		{
			HP = 1;
		}
        if (DefenderObject.TowerHpChanged != null)
		{
            DefenderObject.TowerHpChanged(HP / i.maxHP);
		}
	}

	private static Dictionary<DefendSystem, byte?> _defSysUpgradeState;

	/// <summary>
	/// Filled on first read with one entry per enum member; null means no level owned, so
	/// TryUpgrade buys level 0 and TryActivate refuses.
	/// </summary>
	private static Dictionary<DefendSystem, byte?> DefendSystemsUpgradeState
	{
		get
		{
			if (_defSysUpgradeState == null)
			{
				_defSysUpgradeState = new Dictionary<DefendSystem, byte?>();
				foreach (var type in _defendSystemTypes)
				{
					_defSysUpgradeState[type] = OpenLockManeger.GetTowerDefendSystemUpgradeState(type);
				}
			}
			return _defSysUpgradeState;
		}
	}

	public static DefendSystemActionResult TryUpgrade(DefendSystem system)
	{
		var currState = DefendSystemsUpgradeState[system];
		// Next level: null gives 0, stored 2 gives 3.
		byte upgLvL = currState == null ? (byte) 0 : (byte) (currState.Value + 1);
		var upgradeInfo = StaticBaseInformation.GetDefenceUpgradeInfo(system, upgLvL);
		if (upgradeInfo == null)
		{
			return DefendSystemActionResult.error;
		}

			if (Profile.donateMoney<upgradeInfo.DonatCost)
		{
			return DefendSystemActionResult.noEnergy;
		}

		Profile.donateMoney -= upgradeInfo.DonatCost;
		// Writing the backing field works because the property read above has already filled it.
		_defSysUpgradeState[system] = upgLvL;
		OpenLockManeger.SetTowerDefendSystemUpgradeState(system, upgLvL);
        if (UpgradeStateChanged != null)
		{
			UpgradeStateChanged(system, upgLvL);
		}
		return DefendSystemActionResult.success;
	}

	public static DefendSystemActionResult PurchaseAllUpgrades(DefendSystem system)
	{
		// Jumps straight to the last level, count-1 (count 4 gives 3), without charging
		// donateMoney.
		var upgLvL = (byte)(StaticBaseInformation.GetDefenceSystemUpgrateCount(system) - 1);
		var upgradeInfo = StaticBaseInformation.GetDefenceUpgradeInfo(system, upgLvL);
		if (upgradeInfo == null)
		{
			return DefendSystemActionResult.error;
		}

		DefendSystemsUpgradeState[system] = upgLvL;
		OpenLockManeger.SetTowerDefendSystemUpgradeState(system, upgLvL);
		if (UpgradeStateChanged != null)
		{
			UpgradeStateChanged(system, upgLvL);
		}
		return DefendSystemActionResult.success;
	}

	public static byte? GetUpgradeState(DefendSystem system)
	{
		return DefendSystemsUpgradeState[system];
	}

	public static DefendSystemActionResult TryActivate(DefendSystem system, bool ignoreEnergy = false)
	{
		// Checks run in order blocked, blocked, coldown, error, noEnergy; energy is taken only
		// after all earlier checks pass, and ignoreEnergy skips the cost.
		if (i == null || i._defenseSystemActingList[(byte)system] != null)
		{
			return DefendSystemActionResult.blocked;
		}
		var upgState = GetUpgradeState(system);
		if (upgState == null)
		{
			return DefendSystemActionResult.blocked;
		}

		// The cooldown is set when the system spawns, so it runs from activation, not from
		// destruction.
		if (i.defendActivateTime.ContainsKey(system) && i.defendActivateTime[system] > Time.time)
		{
			return DefendSystemActionResult.coldown;
		}

		var defInfo = StaticBaseInformation.GetDefenceUpgradeInfo(system, upgState.Value);
		if (defInfo == null)
		{
			return DefendSystemActionResult.error;
		}

		if (!ignoreEnergy)
		{
			if (Money.i.Value < defInfo.EnergyCost)
			{
				return DefendSystemActionResult.noEnergy;
			}
			Money.i.Value -= defInfo.EnergyCost;
		}

		i.SetActiveDefendSystem(system, true);

		return DefendSystemActionResult.success;
	}

	public static bool GetActiveState(DefendSystem system)
	{
			return i==null?false:i._defenseSystemActingList[(byte)system]!=null;
	}

    void Awake()
	{
		i = this;
		// Resets the static HP to 100 on each load; TowerHpChanged(1f) reaches only handlers
		// already subscribed.
		HP = maxHP = 100f;
		sound = GetComponent<AudioSource>();

        this.gameObject.AddComponent<LoadVolume>();

        if (TowerHpChanged != null)
		{
            TowerHpChanged(1f);
		}

        var tower = GameObject.FindGameObjectWithTag(mainTowerTag);
        if (tower != null)
        {
           Tower = tower.transform;
        }
        else
        {
            Debug.LogError("tower object not found");
        }

		// With no points set, a single point 2 units off the tower in x and z is used, or the zero
		// vector when no tower was found.
		if (patrolPoints == null || patrolPoints.Length == 0)
		{
			patrolPoints = new Vector3[1];

			if (Tower != null)
			{
				patrolPoints[0] = new Vector3(Tower.position.x+2,Tower.position.y,Tower.position.z+2);
			}

		}
	}

	private void PlaySound()
	{
		// The earlier timer is stopped by name, so the sound is muted soundTime after the latest
		// hit.
		StopCoroutine("PlaySoundCor");
		sound.mute = false;
		StartCoroutine("PlaySoundCor");
	}

	private System.Collections.IEnumerator PlaySoundCor()
	{
		yield return new WaitForSeconds(soundTime);
		sound.mute = true;
	}

	#region DefendSystem
	/// <summary>
	/// Values double as slot indices in _defenseSystemActingList.
	/// </summary>
	public enum DefendSystem : byte
	{
		mines = 1,
		addHp = 2,
		drone = 0,
	}

	public enum DefendSystemActionResult : byte
	{
		success,
		noEnergy,
		blocked,
		coldown,
		error,
	}

	public Transform Tower { get; private set; }

	private void SetActiveDefendSystem(DefendSystem type, bool active)
	{
		var upg = GetUpgradeState(type);
		if (upg == null)
		{
			return;
		}

		byte defInd = (byte)type;
		var defSys = _defenseSystemActingList[defInd];
		if (defSys == null && active)
		{
			var instance = TryInstantiateDefendSystem(StaticBaseInformation.GetDefenceSystemPrefab((DefendSystem)defInd));
			_defenseSystemActingList[defInd] =instance;
			instance.Destroyed += OnDefendSystemDestroyed;
			i.defendActivateTime[type] = Time.time + InstantiateInterval;
            if (ActiveStateChanged != null)
			{
				ActiveStateChanged(type, active);
			}
		}
		else if (defSys != null && !active)
		{
			// Unsubscribes before Destroy so OnDefendSystemDestroyed does not run for a slot this
			// method is already clearing.
			_defenseSystemActingList[defInd].Destroyed -= OnDefendSystemDestroyed;
			Destroy(_defenseSystemActingList[defInd].GameObject);
			_defenseSystemActingList[defInd] = null;
			if (ActiveStateChanged != null)
			{
				ActiveStateChanged(type, active);
			}
		}
	}

    private IDefendSystem TryInstantiateDefendSystem(GameObject system)
    {
		if (system == null)
		{
			throw new ArgumentNullException("system");
		}
		var obj = Instantiate(system);
		// Takes the first MonoBehaviour on the spawned root that implements IDefendSystem, or null
		// if none does.
		var ret = obj.GetComponents<MonoBehaviour>().FirstOrDefault(c => c is IDefendSystem) as IDefendSystem;
        return ret;
    }

	private void OnDefendSystemDestroyed(IDefendSystem obj)
	{
		// The slot is found by reference, and its index equals the enum value; -1 means the slot
		// was already cleared.
		var index = _defenseSystemActingList.IndexOf(obj);
		if (index == -1)
		{
			return;
		}
		_defenseSystemActingList[index].Destroyed -= OnDefendSystemDestroyed;
		_defenseSystemActingList[index] = null;
		if (ActiveStateChanged != null)
		{
			ActiveStateChanged((DefendSystem)(byte)index, false);
		}
	}
	#endregion

	public Vector3[] GetPatrolPoints()
	{
		return patrolPoints;
	}
}
