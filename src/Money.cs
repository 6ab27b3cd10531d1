/*
 * Runs the in-battle resource economy, tuned per difficulty by MoneySetting entries chosen by the
 * selected game mode. Start launches a coroutine that once a second moves accrued resource into
 * Value, which raises Changed. Start also picks the victory reward by whether the level is a
 * replay. A victory pays that reward into Profile.donateMoney through the static BattleManager
 * event, and ConvertToEnergy trades donate money back into resource at convertK per unit.
 */
using UnityEngine;
using System.Collections;
using System;

public class Money : MonoBehaviour
{
    private readonly ProtectedParameter<int> _availableResource = new ProtectedParameter<int>(10);
    private float _resourcesIncrementedByTime;

    public static Money thisComponent;
    /// <summary>
    /// Found in the scene on first access and cached; the setter replaces the cached instance.
    /// </summary>
    public static Money i
    {
        get
        {
            if (thisComponent == null)
            {
                thisComponent = FindObjectOfType<Money>();
            }
            return thisComponent;
        }

        set
        {
            thisComponent = value;
        }
    }


    public int Value
    {
        get { return _availableResource.Value; }
        set
        {
            // Setting the same value does nothing and fires no event; otherwise Changed gets the
            // old and the new value.
            if (_availableResource.Value == value)
            {
                return;
            }
            var oldValue = _availableResource.Value;
            _availableResource.Value = value;
            if (Changed != null)
            {
                Changed(oldValue, _availableResource.Value);
            }
        }
    }

    public event Action<int, int> Changed;

    public int AllResourceInScene
    {
        get; private set;
    }

    public static readonly int convertK = 100;
    [SerializeField]
	MoneySetting[] settings;
    public readonly MoneySetting defaultValues = new MoneySetting(100, 1, 0.02f, 1, 1);

    /// <summary>
    /// The four listed states map to slots 0 to 3; any other state gets defaultValues.
    /// </summary>
    public MoneySetting this[LvlState state]
    {
        get
        {
            switch (state)
            {
                case LvlState.easy:
                    return settings[0];
                case LvlState.medium:
                    return settings[1];
                case LvlState.hard:
                    return settings[2];
                case LvlState.infinite:
                    return settings[3];
                default:
                    return defaultValues;
            }
        }
    }
    public int startResourceInScene
    {
        get { return this[ApplicationManager.SelectedGameMode].startResource; }
    }
    public float resourcePerSecond
    {
        get { return this[ApplicationManager.SelectedGameMode].perSecond; }
        // Writes into the MoneySetting for the current mode, so the grown rate stays on that
        // object.
        private set { this[ApplicationManager.SelectedGameMode].perSecond = value; }
    }
    public float acelerationGrownResource
    {
        get { return this[ApplicationManager.SelectedGameMode].aceleration; }
    }
    public int revardDonate
    {
        get { return this[ApplicationManager.SelectedGameMode].revard; }
    }
    public int revardDonateSecond
    {
        get { return this[ApplicationManager.SelectedGameMode].revardSecond; }
    }

    [HideInInspector]
    public int currentRevard;

    void Awake()
    {
        var lvlStates = Enum.GetValues(typeof(LvlState)) as LvlState[];

        // A missing or short inspector array is replaced by one slot per state except the first.
        // Each slot is a separate copy of defaultValues, so growth in one mode does not alter the
        // others.
        if(settings == null || settings.Length < lvlStates.Length - 1)
        {
            Debug.Log("init default money settings");
            settings = new MoneySetting[lvlStates.Length - 1];
            for (byte a = 1; a < lvlStates.Length; a++)
            {
                settings[a-1] = new MoneySetting(defaultValues);
            }
        }
    }

    void OnEnable()
    {
        // BattleManager's event is static, so the handler is removed on disable; otherwise the
        // disabled component would keep receiving completions.
        BattleManager.OnCompleteLevel += BattleManager_OnCompleteLevel;
    }
    void OnDisable()
    {
        BattleManager.OnCompleteLevel -= BattleManager_OnCompleteLevel;
    }

    // Use this for initialization
    void Start()
    {
        // The first loop pass moves the whole start amount into Value at once, before the spawn
        // check matters.
        _resourcesIncrementedByTime = startResourceInScene;
        StartCoroutine(UpdateValueCoroutine());

        // Indexes settings by mode minus one, the layout Awake builds from state index 1; a mode
        // of value 0 gives index -1 and throws.
        var lvlNum = (byte)ApplicationManager.SelectedGameMode - 1;
        var isRePlay = LevelSaver.currentLevel.IsRePlay;
        currentRevard = isRePlay ? settings[lvlNum].revardSecond : settings[lvlNum].revard;
    }

    System.Collections.IEnumerator UpdateValueCoroutine()
    {
        float period = 1f;
        // enabled is checked only once per pass.
        while (enabled)
        {
            if (!PauseManager.IsPaused && ApplicationManager.IsSpawnStarted)
            {
                // Each tick adds the rate, then the rate grows by the acceleration: rate 1.5 and
                // acceleration 0.02 add 1.5 now and 1.52 next tick.
                _resourcesIncrementedByTime += resourcePerSecond * period;
                resourcePerSecond += acelerationGrownResource * period;
            }
            // Only whole units move; with 1.5 accrued, Value and AllResourceInScene gain 1 and 0.5
            // carries over.
            Value += (int)(_resourcesIncrementedByTime);
            AllResourceInScene += (int)_resourcesIncrementedByTime;
            _resourcesIncrementedByTime -= (int)_resourcesIncrementedByTime;
            // WaitForSeconds uses scaled time, so timeScale changes stretch the tick.
            yield return new WaitForSeconds(period);
        }
    }

    #region events
    void BattleManager_OnCompleteLevel(TypeEndLevel obj)
    {
        if(obj == TypeEndLevel.victory)
        {
            Profile.donateMoney += currentRevard;
        }
    }
    #endregion

    #region UI methods
    public void ConvertToEnergy(int immunitsCount)
    {
        // Does nothing if the profile holds fewer than requested; converting 3 adds 300 at
        // convertK 100.
        if(Profile.donateMoney < immunitsCount)
        {
            return;
        }

        int addEnergy = immunitsCount * convertK;
        Value += addEnergy;

        Profile.donateMoney -= immunitsCount;
    }

    #endregion
}

/// <summary>
/// Serializable tuning for one difficulty; the copy constructor gives each mode its own instance.
/// </summary>
[Serializable]
public class MoneySetting
{
    [SerializeField]
    private int revardDonateSecond = 1;
    [SerializeField]
    private int revardDonate = 1;  
    [SerializeField]
    private int startResourceInScene = 100;
    [SerializeField]
    private float resourcePerSecond = 5;
    [SerializeField]
    private float acelerationGrownResource = 1;

    public MoneySetting(int start, float repSec, float acel, int _revard, int _revardSecond)
    {
        startResourceInScene = start;
        resourcePerSecond = repSec;
        acelerationGrownResource = acel;
        revardDonate = _revard;
        revardDonateSecond = _revardSecond;
    }
    public MoneySetting(MoneySetting source)
    {
        this.startResourceInScene = source.startResourceInScene;
        this.resourcePerSecond = source.resourcePerSecond;
        this.acelerationGrownResource = source.acelerationGrownResource;
        this.revardDonate = source.revardDonate;
        this.revardDonateSecond = source.revardDonateSecond;
    }

    public int startResource
    {
        get { return startResourceInScene; }
        set { startResourceInScene = value; }
    }
    public float perSecond
    {
        get { return resourcePerSecond; }
        set { resourcePerSecond = value; }
    }
    public float aceleration
    {
        get { return acelerationGrownResource; }
        set { acelerationGrownResource = value; }
    }
    public int revard
    {
        get { return revardDonate; }
        set { revardDonate = value; }
    }
    public int revardSecond
    {
        get { return revardDonateSecond; }
        set { revardDonateSecond = value; }
    }
}
