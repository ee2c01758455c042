// Stand-in for Rewired (input library): players read actions from the engine's named inputs (InputConfig.txt).
// Host entry: ReInput.DisconnectController() raises ControllerDisconnectedEvent, as when a pad is unplugged.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Joystick
    }

    public interface IControllerTemplate
    {
    }

    public interface IControllerTemplateAxis
    {
    }

    /// <summary>
    /// Carries no fields, unlike Rewired's arguments, which name the controller that changed.
    /// </summary>
    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }

    public class Controller
    {
        public readonly string name;
        public readonly ControllerType type;

        internal Controller(string name, ControllerType type)
        {
            this.name = name;
            this.type = type;
        }
    }

    public class ActionElementMap
    {
        public readonly string actionName;
        public readonly string elementIdentifierName;

        internal ActionElementMap(string actionName, string elementIdentifierName)
        {
            this.actionName = actionName;
            this.elementIdentifierName = elementIdentifierName;
        }
    }

    public static class ReInput
    {
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static readonly PlayerHelper players = new PlayerHelper();

        public static void DisconnectController()
        {
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        public sealed class PlayerHelper
        {
            readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!byId.TryGetValue(playerId, out Player p))
                {
                    p = new Player(playerId);
                    byId[playerId] = p;
                }
                return p;
            }
        }
    }

    public class Player
    {
        public readonly int id;
        public readonly ControllerHelper controllers = new ControllerHelper();

        internal Player(int id)
        {
            this.id = id;
        }

        public float GetAxis(string actionName) => Input.GetNamedAxis(actionName);
        /// <summary>
        /// Returns exactly what GetAxis returns, whereas Rewired keeps raw and processed axis
        /// values apart.
        /// </summary>
        public float GetAxisRaw(string actionName) => Input.GetNamedAxis(actionName);
        public bool GetButton(string actionName) => Input.GetNamedButton(actionName);
        public bool GetButtonDown(string actionName) => Input.GetNamedButtonDown(actionName);

        public sealed class ControllerHelper
        {
            static readonly Controller keyboard = new Controller("Keyboard", ControllerType.Keyboard);
            static Controller joystick;

            public readonly MapHelper maps = new MapHelper();

            public Controller GetLastActiveController()
            {
                if (Input.lastInputWasJoystick)
                {
                    string[] names = Input.GetJoystickNames();
                    string name = names.Length > 0 ? names[0] : "Joystick";
                    if (joystick == null || joystick.name != name)
                        joystick = new Controller(name, ControllerType.Joystick);
                    return joystick;
                }
                return Input.anyInputYet ? keyboard : null;
            }

            public sealed class MapHelper
            {
                /// <summary>
                /// Looks only at keyboard keys, while Rewired searches every controller of the
                /// player.
                /// </summary>
                public ActionElementMap GetFirstElementMapWithAction(string actionName, bool skipDisabledMaps)
                {
                    return ElementMapsWithAction(ControllerType.Keyboard, actionName, skipDisabledMaps).FirstOrDefault();
                }

                /// <summary>
                /// skipDisabledMaps is ignored here; in Rewired, true leaves out maps that are
                /// disabled.
                /// </summary>
                public IEnumerable<ActionElementMap> ElementMapsWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    return Input.KeysFor(actionName).Where(k => k >= KeyCode.JoystickButton0 == (controllerType == ControllerType.Joystick))
                        .Select(k => new ActionElementMap(actionName, k.ToString())).ToList();
                }
            }
        }
    }
}
