// The game's callback target of DamageReceiver.
/// <summary>
/// Told by DamageReceiver when HP changes and when an effect is applied.
/// </summary>
public interface IDamaged
{
    void Damage(float startHp, float resultHp);
    void ApplyAbility(Abilities ability, float duration);
}
