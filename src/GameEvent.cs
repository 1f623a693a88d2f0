/// <summary>
/// Enumerates six game event identifiers: score and coin updates, lost connectivity, popups, and
/// next and previous steps.
/// </summary>
public enum GameEvent
{
    UPDATE_SCORE,
    UPDATE_COIN, 
    NO_CONNECTIVITY,
	POPUP,
	NEXT_STEP,
	PREV_STEP
}
