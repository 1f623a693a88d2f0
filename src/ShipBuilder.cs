/*
 * Holds references to one pooled ship's parts so a factory can configure them. Assigning
 * Controller destroys the previous controller component, points Health at the new one and
 * initializes it with the movement, cannon and animation parts.
 */
using UnityEngine;

public class ShipBuilder : MonoBehaviour {
    public CannonController Cannon;
    public ShipMovementController Movement;
    public Health HP;
    public ShipAnimationController Anim;
    public UIMap UIMap;

    [SerializeField]
    private ShipMainController controller;

    public ShipMainController Controller {
        get { return controller; }
        set {
            Destroy(controller);
            controller = value;
            HP.ShipMainController = controller;
            controller.InitializeController(Movement, Cannon, Anim);
        }
    }
}
