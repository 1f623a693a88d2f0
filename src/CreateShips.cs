/*
 * Runs a match session. Start subscribes to the AI and player destruction events, spawns the
 * player and a random set of named AI ships, and starts a loop that brings more idle AIs in. Each
 * AIStruct entry tracks the instance id of its live ship and a churn value. When an AI ship is
 * destroyed, its entry is found by id, and after a random delay it either respawns or leaves, with
 * a higher churn making leaving likelier. currentSessionsName holds the names now in the session,
 * and AIToSpawnCycle holds idle entries waiting to join. Losing the player shows the EndGame
 * object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//Cria navios dentro do mapa [ajusta posicoes, e quantidade]
public class CreateShips : MonoBehaviour {
    public delegate void UpdateScoreCoin();
    public static event UpdateScoreCoin OnScoreCoinUpdated;
    [SerializeField]
    private AIStruct[] AI;
    [SerializeField]
    private float MapSize; 
    [SerializeField]
    private int NumberOfPlayersInMap;

    [SerializeField]
    private GameObject EndGame;

	List<string> currentSessionsName = new List<string>();
	List<AIStruct> AIToSpawnCycle = new List<AIStruct>();
    void Start () {
		// Both handlers are removed again in OnDestroy, so the static events do not keep pointing
		// at a destroyed controller.
		AbstractAIController.OnAIDestroyed += RespawnAI;
		ShipMainController.OnPlayerDestroyed += PlayerKilled;
		EndGame.GetComponent<EndGame>().StartCoinTracker();
        RespawnPlayer();
		SpawnAI();
		SpawnRandomAIAvailable();
		StartCoroutine(WaitSomeTimeToSpawn());
    }


	void OnDestroy() {
		AbstractAIController.OnAIDestroyed -= RespawnAI;
		ShipMainController.OnPlayerDestroyed -= PlayerKilled;
	}

	void SpawnAI() {
		// The count is drawn from 5 up to, but not including, the smaller of NumberOfPlayersInMap
		// and AI.Length; for example, min(12,8)=8 gives 5 to 7 AIs. Names are rerolled until an
		// unused one comes up.
		int sqrtValue = (NumberOfPlayersInMap < AI.Length ? NumberOfPlayersInMap : AI.Length);
		sqrtValue = UnityEngine.Random.Range (5, sqrtValue);
		for(int i = 0;i<sqrtValue;i++) {
			int dice = UnityEngine.Random.Range(0,AI.Length);
			string result = AI[dice].AIName;
			while(currentSessionsName.Contains(AI[dice].AIName)) {
				dice = UnityEngine.Random.Range(0,AI.Length);
				result = AI[dice].AIName;
			}

			// Passing by ref lets ActivateShip write the instance id and churn into the array
			// element itself.
			ActivateShip(ref AI[dice]);
			currentSessionsName.Add(AI[dice].AIName);
	    }
    }

	void PlayerKilled() {
        SoundManager.Instance.CallSound(SoundsEnum.GameOver, Camera.main.transform.position);
        EndGame.SetActive(true);
    }

    public void RespawnPlayer() {
        RoomMessage.instance.AddMessage (Globals.PlayerName + " joined the room" );

		if(Globals.sscManager!=null){
			Globals.sscManager.IncreaseGameIndex();
		}

        SessionScoreCoin.sessionInst.Reset ();
        ShipFactory.ShipType type = (ShipFactory.ShipType)Globals.PlayerShipType;
        GameObject player = ShipFactory.Instance.OrderShip (type, ShipFactory.ShipControllerType.PlayerController, true,Globals.PlayerName).gameObject;
        player.transform.position = GetSpawnPos (); 
        if (OnScoreCoinUpdated != null)
            OnScoreCoinUpdated();
    }

    Vector3 GetSpawnPos() {
        // Retries random points within radius MapSize until no collider lies within 1 unit.
        Vector3 pos = UnityEngine.Random.insideUnitCircle * MapSize;

        while(Physics2D.OverlapCircle(pos,1)){
            pos = UnityEngine.Random.insideUnitCircle * MapSize;
        }

        return pos;
    }

	/// <summary>
	/// Finds the entry whose live ship has this instance id; an id matching no entry does nothing.
	/// </summary>
	void RespawnAI(int InstanceId) {
		for (int i = 0; i < AI.Length; i++) {
			if(AI[i].GameObjectInstance.Equals(InstanceId)) {
				// The pool hands this ship to other AIs, so the entry lets go of its id at once.
				AI[i].GameObjectInstance = 0;
				RoomMessage.instance.AddMessage (AI[i].AIName + " was destroyed" );
				StartCoroutine(DecideForPlayer(i));
				return;
			}
		}
		
    }

	IEnumerator DecideForPlayer(int i) {
		// The respawn decision comes 1 to 7 seconds after destruction.
		yield return new WaitForSeconds(UnityEngine.Random.Range(1f,7f));

		// Churn grows with every spawn, so with churn 20 the rolls 21 to 99 respawn (79 in 100),
		// and with churn 40 only 59 in 100 do.
		if (AI[i].ShouldRespawn()) {
			RoomMessage.instance.AddMessage (AI[i].AIName + " respawned" );
			GameObject go = ShipFactory.Instance.OrderShip (AI [i].ShipType, AI [i].AIControllerType, false, AI[i].AIName).gameObject;
			go.transform.position = GetSpawnPos ();
			AI[i].GameObjectInstance = go.GetInstanceID();
			AI[i].CalculateChurnValue();
		}
		else {
			RoomMessage.instance.AddMessage (AI[i].AIName + " left the room" );
			// Queueing runs before ResetChurn marks this entry Idle, so the leaving AI is not
			// among the entries this call queues.
			SpawnRandomAIAvailable();
			currentSessionsName.Remove(AI[i].AIName);
			AI[i].ResetChurn();
		}
	}

	void SpawnRandomAIAvailable() {
		for(int i=0;i<AI.Length;i++) {
			if (AI[i].IsFree() && !AIToSpawnCycle.Contains(AI[i]))
				AIToSpawnCycle.Add(AI[i]);
		}
	}

	IEnumerator WaitSomeTimeToSpawn() {
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 90f));
		// New AIs join only while fewer than 20 ships are in the map; they are taken from the end
		// of the queue.
		if (ShipCounter.ShipInMap < 20 && AIToSpawnCycle.Count > 0) {
			AIStruct selected = AIToSpawnCycle[AIToSpawnCycle.Count - 1];
			AIToSpawnCycle.RemoveAt (AIToSpawnCycle.Count - 1);
			currentSessionsName.Add (selected.AIName);
			// The queue holds copies of the structs, so the array index is looked up by name so
			// that ActivateShip updates the real entry.
			ActivateShip(ref AI[Array.FindIndex(AI, ai => ai.AIName == selected.AIName)]);
		}
		// The coroutine restarts itself, waiting 5 to 90 seconds per round for the life of the
		// object.
		StartCoroutine(WaitSomeTimeToSpawn());
	}

	void ActivateShip(ref AIStruct selected) {
		GameObject go = ShipFactory.Instance.OrderShip (selected.ShipType, selected.AIControllerType, false, selected.AIName).gameObject;
		RoomMessage.instance.AddMessage (selected.AIName + " joined the room" );
		go.transform.position = GetSpawnPos ();
		selected.GameObjectInstance = go.GetInstanceID();
		selected.CalculateChurnValue();
	}

    /// <summary>
    /// Pausing quits the application instead of resuming the session later.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus)
            Application.Quit();
    }
}


[Serializable]
public struct AIStruct{

	enum State{
		Idle, Spawned
	}

	public string AIName;
	public ShipFactory.ShipControllerType AIControllerType;
	public ShipFactory.ShipType ShipType;

	[HideInInspector]
	public int GameObjectInstance;

	[SerializeField]
	private int churnValue;

	/// <summary>
	/// The default value is Idle, the first member, so a fresh entry counts as free.
	/// </summary>
	State CurrentState;

	int GetChurnValue ()
	{
		// Controller types not listed get 0, so their churn never grows.
		if (AIControllerType.Equals(ShipFactory.ShipControllerType.SimpleAIController)) {
			return 20;
		} else	if(AIControllerType.Equals(ShipFactory.ShipControllerType.RichieAIController)) {
			return 10;
		} else if(AIControllerType.Equals(ShipFactory.ShipControllerType.BullyAIController)) {
			return 20;
		}

		return 0;
	}

	public bool ShouldRespawn ()
	{
		// The int overload returns 0 to 99.
		return (UnityEngine.Random.Range(0,100) > churnValue);
	}

	public bool IsFree() {
		return CurrentState.Equals(State.Idle);
	}

	/// <summary>
	/// Sets churn back to its base value, while CalculateChurnValue adds that base on each spawn,
	/// so churn accumulates until the AI leaves.
	/// </summary>
	public void ResetChurn() {
		CurrentState = State.Idle;
		churnValue = GetChurnValue ();
	}

	public void CalculateChurnValue() {
		CurrentState = State.Spawned;
		churnValue += GetChurnValue ();
	}
}
