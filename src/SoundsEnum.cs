/// <summary>
/// Enumerates ten sound cues, passed to SoundManager.CallSound as GameOver is.
/// </summary>
public enum SoundsEnum
{
	CannonSplash,
	CannonFire,
	GameOver,
	PickupCoin,
	PickupPowerUp,
	ShipExplode,
	ShipHit,
	ShipSank,
	ShipCrash,
	UITap
}
