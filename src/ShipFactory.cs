/*
 * Builds a ship from a pool on request and attaches the controller that drives it. OrderShip looks
 * up the parameters for the ship type and takes an object from that type's pool. It applies cannon
 * range, turning speed, top speed and HP, sets up the map bar, and then adds a player or AI
 * controller component. Instance is set in Awake, so callers need this object to have awoken. If
 * the pool returns nothing, OrderShip returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipFactory : MonoBehaviour {
    [SerializeField] protected ShipParameters[] Ships;
    [SerializeField] protected string PlayerTag, AITag;
    public static ShipFactory Instance;

    public enum ShipType {
        Carrack, Galleon, ManWar
    }

    public enum ShipControllerType {
        PlayerController, SimpleAIController, RichieAIController, BullyAIController
    }

    private void Awake() {
        Instance = this;
    }

    public ShipMainController OrderShip(ShipType type, ShipControllerType controllerType, bool isAlly, string PlayerName) {
        ShipParameters Param = GetShipByType(type);

        GameObject gameObj = Param.ShipTypePool.GetObjectInPool();
        if (gameObj != null) {
            ShipBuilder builder = gameObj.GetComponent<ShipBuilder>();

            ContructCannon(builder, Param);
            ContructMovement(builder, Param);
            ContructHP(builder, Param);
            // The ally or enemy bar pool code is set before the name is given to the bar.
            builder.UIMap.PoolCallCode = isAlly ? "AllyUIBar" : "EnemyUIBar";
            builder.UIMap.SetUserUIName(PlayerName);

            //Insert Controller into Game
            builder.Controller = GetController(gameObj, controllerType, Param);
            return builder.Controller;
        }
        return null;
    }

    private void ContructCannon(ShipBuilder ship, ShipParameters param) {
        ship.Cannon.CannonSlotRangeOvverride = param.Range;
    }

    private void ContructMovement(ShipBuilder ship, ShipParameters param) {
        ship.Movement.RotationSpeed = param.RotationSpee;
        ship.Movement.MaxSpeed = param.MaxSpeed;
    }

    private void ContructHP(ShipBuilder ship, ShipParameters param) {
        ship.HP.Life = param.HP;
    }

    private ShipParameters GetShipByType(ShipType type) {
        for (int i = 0; i < Ships.Length; i++) {
            if (Ships[i].ShitpType.Equals(type)) {
                return Ships[i];
            }
        }
        // With no match, the default ShipParameters is returned.
        return default(ShipParameters);
    }

    private ShipMainController GetController(GameObject ship, ShipControllerType type, ShipParameters param) {
        if (type.Equals(ShipControllerType.PlayerController)) {
            // Only the player path points the camera at the ship and sets its zoom from
            // CameraZoom.
            CameraController.Instance.PlayerControllerShip = ship.transform;
            CameraController.Instance.SetSizes(param.CameraZoom, Vector2.one * param.CameraZoom);

            ship.tag = PlayerTag;
            return ship.AddComponent<ShipMainController>();
        } else if (type.Equals(ShipControllerType.SimpleAIController)) {
            ShipAIController controller = ship.AddComponent<ShipAIController>();
            // Each AI type passes a number (40, 40 or 60) and a tag list to InitializeAI; the
            // Richie type adds Coin and Booster, and the Bully type adds Booster.
            controller.InitializeAI(40f, new List<string>() { "Ship", "Player" });
            ship.tag = AITag;
            return controller;
        } else if (type.Equals(ShipControllerType.RichieAIController)) {
            RichieAIController controller = ship.AddComponent<RichieAIController>();
            controller.InitializeAI(40f, new List<string>() { "Coin", "Booster", "Ship", "Player" });
            ship.tag = AITag;
            return controller;
        } else if (type.Equals(ShipControllerType.BullyAIController)) {
            BullyAIController controller = ship.AddComponent<BullyAIController>();
            controller.InitializeAI(60f, new List<string>() { "Booster", "Ship", "Player" });
            ship.tag = AITag;
            return controller;
        }

        return null;
    }
}
