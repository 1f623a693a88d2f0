using UnityEngine;
using System;

/// <summary>
/// Tuning values for one ship type, serialized so they can be set in the inspector.
/// </summary>
[Serializable]
public struct ShipParameters{
    
	public ShipFactory.ShipType ShitpType;
    //for player
	public float CameraZoom;
    //for AI
	public float Range;
	//min range for AI to attack and max range for AI to look for another ship
	public float RotationSpee;
	public float MaxSpeed;
	public int HP;
	public float SinkScore;
	
	public ObjectPool ShipTypePool;
}
