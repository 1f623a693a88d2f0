/// <summary>
/// A timed boost. BoosterChecker triggers it, counts its time down and reverts it when the time is
/// up.
/// </summary>
public abstract class BoosterEffector {

    protected float timeCounter;
    // The boost's length in seconds.
    protected float BoostTimeEffect = 10f;

    public abstract string GetBoosterCode();

    public abstract string GetBoosterMessage();

    public abstract void TriggerEffector();

    public abstract void RevertBoostState();

    public virtual void RestartBoosterEffect() {
        timeCounter = BoostTimeEffect;
    }

    /// <summary>
    /// Takes the elapsed time off and returns true once the boost is over.
    /// </summary>
    public bool CountDown(float deltaTime) {
        timeCounter -= deltaTime;
        return timeCounter <= 0f;
    }
}
