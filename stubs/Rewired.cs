// Replacement for Rewired, the input asset: each player reads only the controller that the host feeds it.
using System.Collections.Generic;
using Rewired.Platforms;
using Rewired.Utils.Interfaces;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Each player id gets a Player made on first request and kept. Its axes hold the last value
    /// set, and a button reads as down only in the frame it was pressed. Every InputManager_Base
    /// wake replaces the helper and drops all players.
    /// </summary>
    public static class ReInput
    {
        // Ready once the InputManager has woken
        public static PlayerHelper players { get; internal set; }

        public sealed class PlayerHelper
        {
            private readonly Dictionary<int, Player> jugadores = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!jugadores.ContainsKey(playerId))
                {
                    jugadores[playerId] = new Player();
                }
                return jugadores[playerId];
            }
        }
    }

    // The player's controller: an axis keeps its value until changed, a button is down for one frame
    public class Player
    {
        private readonly Dictionary<string, float> ejes = new Dictionary<string, float>();
        private readonly Dictionary<string, int> botones = new Dictionary<string, int>();

        public float GetAxis(string actionName)
        {
            ejes.TryGetValue(actionName, out float valor);
            return valor;
        }

        public bool GetButtonDown(string actionName)
        {
            return botones.TryGetValue(actionName, out int cuadro) && cuadro == Time.frameCount;
        }

        public void SetAxis(string actionName, float value) { ejes[actionName] = value; }
        public void Press(string actionName) { botones[actionName] = Time.frameCount; }
    }

    public abstract class InputManager_Base : MonoBehaviour
    {
        protected EditorPlatform editorPlatform;
        protected Platform platform;
        protected WebplayerPlatform webplayerPlatform;
        protected bool isEditor;

        protected abstract void DetectPlatform();
        protected abstract void CheckRecompile();
        protected abstract IExternalTools GetExternalTools();

        protected void Awake()
        {
            DetectPlatform();
            CheckRecompile();
            GetExternalTools();
            ReInput.players = new ReInput.PlayerHelper();
        }
    }

    public interface IControllerTemplate
    {
    }

    public interface IControllerTemplateAxis
    {
    }
}

namespace Rewired.Platforms
{
    public enum EditorPlatform { None }
    public enum Platform { Unknown, Windows }
    public enum WebplayerPlatform { None }
}

namespace Rewired.Utils
{
    public class ExternalTools : Interfaces.IExternalTools
    {
    }
}

namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools
    {
    }
}
