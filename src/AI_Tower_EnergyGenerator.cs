/*
 * Generates energy for a tower. It runs after the base tower's update, and nothing happens while
 * the build animation plays. During a wave, each time the attack interval has passed, it plays the
 * attack animation and adds EnergyPerAction to the money.
 */
using UnityEngine;

public class AI_Tower_EnergyGenerator : AI_Tower
{
    public int EnergyPerAction;

    protected override void Update()
    {
        base.Update();

        if (cachedAnimation && animationBuild)
            if (cachedAnimation.IsPlaying(animationBuild.name))
                return;

        // Example: with waintAttack 2 and a last shot at 10 s, the next payout comes at the first
        // frame after 12 s.
        if (Time.time - waintAttack > timeLastShot)
        {
            //Если идет волна
            if (ApplicationManager.Instance.SceneSpawnSystemManager.CurrentSpawnSystem.IsSpawnStarted)
            {
                PlayAnimationAttack();
                timeLastShot = Time.time;

                Money.i.Value += EnergyPerAction;
            }
        }
    }
}
