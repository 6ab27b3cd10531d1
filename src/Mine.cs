/*
 * Runs a single mine as a state machine. Init must be called first: it caches the mines level
 * data, builds the audio map, subscribes to upgrade, sound-setting and pause events, creates one
 * object per state and starts in Sleep. Until Init runs, currentState is null. Update runs the
 * current state's Execute unless the game is paused. SwitchState calls Exit on the old state,
 * swaps the audio clip, then reinitialises the new state with the target or level values.
 * OnDestroy raises OnMineDestroyedEvent for MineSystem and removes the event subscriptions.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Mine : MonoBehaviour
{
    /// <summary>
    /// Animator bool that PrepareToAttackMineState sets on Reinit and clears on Exit.
    /// </summary>
    public const string AttackAnimationKey = "Attack";

    public enum MineStateType
    {
        Sleep,
        PrepareToAttack,
        Attack,
        BreakAttack,
        Detonate
    }

    /// <summary>
    /// MineSystem subscribes to both events: the first is raised from OnDestroy, the second from
    /// SendBreakAttackEvent.
    /// </summary>
    public Action<Mine> OnMineDestroyedEvent = null;
    public Action<Mine> OnLostTargetEvent = null;


    [HideInInspector]
    public Transform CachedTransform = null;

    [SerializeField]
    private Animator cachedAttackAnimator = null;
    public Animator CachedAttackAnimator
    {
        get
        {
            return cachedAttackAnimator;
        }
    }

    [SerializeField]
    private SkinnedMeshRenderer skinnedMesh = null;

    [SerializeField]
    private AudioSource audioSource = null;

    private SleepMineState sleepState = null;
    private PrepareToAttackMineState prepareToAttackState = null;
    private AttackMineState attackState = null;
    private DetonateMineState detonateState = null;
    private BaseMineState currentState = null;
    private BreakAttackMineState breakAttackMineState = null;

    private byte? cachedLevelValue = null;
    private MineSystemInformation cachedMinesSystemInfo = null;
    public MineSystemInformation CachedMineSystemInformation
    {
        get
        {
            return cachedMinesSystemInfo;
        }
    }

    private Dictionary<MineStateType, AudioClip> audioMap = null;

    public void Init(Vector3 startPosition)
    {
        CachedTransform = transform;
        CachedTransform.position = startPosition;

        // Must run before InitAudio and before the states are built, because both read
        // cachedMinesSystemInfo.
        this.LoadtDefinitionsToCach();

        InitAudio();

        DefenderObject.UpgradeStateChanged += OnUpgradeStateChanged;

        AudioData.E_ChangeSetting += OnChangeSoundVolum;

        PauseManager.onChangePause += OnChangePauseState;

        this.sleepState = new SleepMineState(this);
        // The prepare time is fixed when the state is built, while FlySpeed, AccelerationSpeed and
        // the detonation values are read again on each SwitchState.
        this.prepareToAttackState = new PrepareToAttackMineState(this, cachedMinesSystemInfo.PrepareToAttackTime);
        this.attackState = new AttackMineState(this);
        // The break-attack state keeps the spawn position it is given here.
        this.breakAttackMineState = new BreakAttackMineState(this, startPosition);
        this.detonateState = new DetonateMineState(this);
        this.sleepState.Reinit();
        this.currentState = this.sleepState;

        ChangeAudioState(MineStateType.Sleep);
    }

    /// <summary>
    /// True means paused, which stops the sound; false plays the current clip again.
    /// </summary>
    private void OnChangePauseState(bool arg)
    {
        if (arg)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.Play();
        }
    }

    private void OnChangeSoundVolum()
    {
        audioSource.volume = AudioData.volumeSound;
    }

    /// <summary>
    /// Re-reads the level data on any upgrade event, whatever the system type.
    /// </summary>
    private void OnUpgradeStateChanged(DefenderObject.DefendSystem arg1, byte arg2)
    {
        LoadtDefinitionsToCach();
    }

    private void Update()
    {
        if (PauseManager.IsPaused)
        {
            return;
        }

        this.currentState.Execute();
    }

    public void SendBreakAttackEvent()
    {
        if (OnLostTargetEvent != null)
        {
            OnLostTargetEvent(this);
        }
    }

    private void InitAudio()
    {
        // Only Sleep and PrepareToAttack have clips; the other states map to null.
        audioMap = new Dictionary<MineStateType, AudioClip>() {
            { MineStateType.Sleep, GetClipByPass(cachedMinesSystemInfo.SleepSoundPath) },
            { MineStateType.PrepareToAttack, GetClipByPass(cachedMinesSystemInfo.PrepareToAttackSoundPath) },
            { MineStateType.Attack, null },
            { MineStateType.BreakAttack, null },
            { MineStateType.Detonate, null },
        };

        audioSource.volume = AudioData.volumeSound;
    }


    private AudioClip GetClipByPass(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);

        if (clip == null)
        {
            // Logs the failure and returns null, so the audio map holds null for that state.
            Debug.LogError("Mine.GetClipByPass: cant load clip with path " + path);
        }

        return clip;
    }

    public void SwitchState(MineStateType newStateType, Transform attackTarget = null)
    {
        // Exit runs before the new Reinit, so when switching from PrepareToAttack to itself the
        // animator bool is cleared and then set again.
        this.currentState.Exit();
        ChangeAudioState(newStateType);

        switch (newStateType)
        {
            case MineStateType.Sleep:
                {
                    this.sleepState.Reinit();
                    this.currentState = this.sleepState;
                    break;
                }

            case MineStateType.PrepareToAttack:
                {
                    this.prepareToAttackState.Reinit(attackTarget);
                    this.currentState = this.prepareToAttackState;
                    break;
                }

            case MineStateType.Attack:
                {
                    this.attackState.Reinit(attackTarget, cachedMinesSystemInfo.FlySpeed, cachedMinesSystemInfo.AccelerationSpeed);
                    this.currentState = this.attackState;
                    break;
                }

            case MineStateType.BreakAttack:
                {
                    this.breakAttackMineState.Reinit(cachedMinesSystemInfo.FlySpeed);
                    this.currentState = this.breakAttackMineState;
                    break;
                }

            case MineStateType.Detonate:
                {
                    this.detonateState.Reinit(cachedMinesSystemInfo.PathToExplosionEffect, skinnedMesh, cachedMinesSystemInfo.DamageRadius);
                    this.currentState = this.detonateState;
                    break;
                }

            default:
                // Exit and the audio change have already run by the time this throws.
                throw new ArgumentOutOfRangeException("newStateType");
        }
    }

    private void ChangeAudioState(MineStateType newAudioState)
    {
        // All five enum values are keys in the map, so the indexer finds any defined state.
        AudioClip clipForPlaying = audioMap[newAudioState];

        audioSource.Stop();

        audioSource.clip = clipForPlaying;

        audioSource.Play();
    }

    private void OnDestroy()
    {
        if (OnMineDestroyedEvent != null)
        {
            OnMineDestroyedEvent(this);
        }

        DefenderObject.UpgradeStateChanged -= OnUpgradeStateChanged;

        AudioData.E_ChangeSetting -= OnChangeSoundVolum;

        PauseManager.onChangePause -= OnChangePauseState;
    }

    private void LoadtDefinitionsToCach()
    {
        this.cachedLevelValue = DefenderObject.GetUpgradeState(DefenderObject.DefendSystem.mines);

        // The as cast yields null when the stored info is not a MineSystemInformation.
        this.cachedMinesSystemInfo = StaticBaseInformation.GetDefenceUpgradeInfo(DefenderObject.DefendSystem.mines, this.cachedLevelValue.Value) as MineSystemInformation;
        if (cachedLevelValue == null)
        {
            Debug.LogError("Mine.LoadtDefinitionsToCach: cachedLevelValue is null, mine will be destroyed");
            Destroy(gameObject);
        }
    }
}
