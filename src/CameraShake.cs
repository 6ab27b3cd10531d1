/*
 * Shakes the camera's local transform after Play. Each frame it offsets position and rotation at
 * random around a stored resting pose, scaled by the current power. That power falls linearly
 * until it reaches zero, and then Stop restores the pose. Pausing also calls Stop every frame but
 * keeps the power, so the shake carries on after unpausing.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	#region inspector

    public bool useRotation = true;
    public bool usePosition = true;

    /// <summary>
    /// Длительность дрожания камерa
    /// </summary>
    public float timeVibration = 0.3f;

    /// <summary>
    /// Коэффициент для поворота
    /// </summary>
    public float coeff_rotation_power = 0.5f;

    /// <summary>
    /// Перемещение камеры
    /// </summary>
    public float coeff_position_power = 0.5f;

    /// <summary>
    /// Мощность дрожания камеры
    /// </summary>
    public float max_power = 0.3f;

    /// <summary>
    /// Вибрация устройства
    /// </summary>
    public bool useVibrate = true;

	#endregion

	private Vector3 originPosition;

    private Quaternion originRotation;

    private float now_power;

    /// <summary>
    /// Power lost per second, so a full-power shake lasts timeVibration seconds. Example: max_power
    /// 0.3 and timeVibration 0.3 give 1 per second, so Play(0.2) lasts 0.2 s.
    /// </summary>
    private float power_smoothing
    {
        get
        {
            return max_power / timeVibration;
        }
    }

    private void Awake()
    {
        Camera.SetupCurrent(GetComponent<Camera>());
    }

    void Start()
    {
        // Later Play calls capture the resting pose again, but only when no shake is running.
        originPosition = transform.localPosition;
        originRotation = transform.localRotation;
    }

    void Update()
    {
        if (PauseManager.IsPaused)
        {
            Stop();
            return;
        }

        if (now_power > 0)
        {
            if (usePosition) transform.localPosition = originPosition + Random.insideUnitSphere * now_power * coeff_position_power;

            if (useRotation)
            {
                // Each raw quaternion component gets its own random offset within
                // ±now_power·coeff_rotation_power.
                transform.localRotation = new Quaternion(
                originRotation.x + Random.Range(-now_power * coeff_rotation_power, now_power * coeff_rotation_power),
                originRotation.y + Random.Range(-now_power * coeff_rotation_power, now_power * coeff_rotation_power),
                originRotation.z + Random.Range(-now_power * coeff_rotation_power, now_power * coeff_rotation_power),
                originRotation.w + Random.Range(-now_power * coeff_rotation_power, now_power * coeff_rotation_power));
            }

            // The last frame can leave now_power slightly below zero; the camera then goes back to
            // its origin.
            now_power -= power_smoothing * Time.deltaTime;
            if (now_power <= 0) Stop();
        }
    }
    /// <summary>
    /// Вызов дрожания акмеры
    /// </summary>
    [ContextMenu("Play")]
    public void Play(float power = 0.2f)
    {
        //сбрабываем локальные положения
        if (now_power <= 0)
        {
            // A Play during a running shake skips this, so the shaken pose is never stored as the
            // origin.
            originPosition = transform.localPosition;
            originRotation = transform.localRotation;
        }

        // The new power replaces the remaining power rather than adding to it, capped at
        // max_power. Play(0.5) with max_power 0.3 gives 0.3.
        now_power = Mathf.Min(max_power, power);

        if (useVibrate)
            Handheld.Vibrate();
    }

    //остановка дрожания камеры
    public void Stop()
    {
        transform.localPosition = originPosition;
        transform.localRotation = originRotation;
    }
}
