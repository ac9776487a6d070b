/*
 * Builds, in code, one input action map named Player and exposes its seven actions: Move and Aim
 * as value actions, the other five as buttons. Enable and Disable switch the whole map at once.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions, as Unity generates them from the input actions asset: one "Player"
/// map with the vehicle's stick values and buttons.
/// </summary>
public class PlayerControls
{
    public PlayerActions Player { get; }

    public PlayerControls()
    {
        // Each PlayerControls makes its own map, so two instances hold separate actions that are
        // enabled independently.
        Player = new PlayerActions(new InputActionMap("Player"));
    }

    public class PlayerActions
    {
        /// <summary>
        /// Kept so that Enable and Disable act on every action together; the actions receive input
        /// only while the map is enabled.
        /// </summary>
        private readonly InputActionMap map;

        public InputAction Move { get; }
        public InputAction Aim { get; }
        public InputAction Shoot { get; }
        public InputAction Boost { get; }
        public InputAction ChangeWeapon { get; }
        public InputAction GodMode { get; }
        public InputAction OpenMenu { get; }

        public PlayerActions(InputActionMap map)
        {
            this.map = map;
            Move = map.AddAction("Move", InputActionType.Value);
            Aim = map.AddAction("Aim", InputActionType.Value);
            Shoot = map.AddAction("Shoot", InputActionType.Button);
            Boost = map.AddAction("Boost", InputActionType.Button);
            ChangeWeapon = map.AddAction("ChangeWeapon", InputActionType.Button);
            GodMode = map.AddAction("GodMode", InputActionType.Button);
            OpenMenu = map.AddAction("OpenMenu", InputActionType.Button);
        }

        public void Enable() => map.Enable();

        public void Disable() => map.Disable();
    }
}
