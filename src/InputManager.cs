/*
 * Rewired input manager for this build. It skips real platform detection, clears the editor and
 * webplayer flags, and always reports Windows. It supplies ExternalTools as its external tool set,
 * and its recompile check does nothing.
 */
namespace Rewired {
    using System.ComponentModel;
    using System.Text.RegularExpressions;
    using Rewired.Platforms;
    using SystemInfo = UnityEngine.SystemInfo;

    using Rewired.Utils;
    using Rewired.Utils.Interfaces;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class InputManager : InputManager_Base {

        protected override void DetectPlatform() {
            editorPlatform = EditorPlatform.None;
            platform = Platform.Unknown;
            webplayerPlatform = WebplayerPlatform.None;
            isEditor = false;
            // The null-coalescing keeps both strings non-null even if SystemInfo returns null.
            string deviceName = SystemInfo.deviceName ?? string.Empty;
            string deviceModel = SystemInfo.deviceModel ?? string.Empty;
            platform = Platform.Windows;
        }

        protected override void CheckRecompile() {
        }

        protected override IExternalTools GetExternalTools() {
            return new ExternalTools();
        }

        private bool CheckDeviceName(string searchPattern, string deviceName, string deviceModel) {
            // Returns true if the pattern matches either the device name or the model, ignoring
            // case.
            return Regex.IsMatch(deviceName, searchPattern, RegexOptions.IgnoreCase) || Regex.IsMatch(deviceModel, searchPattern, RegexOptions.IgnoreCase);
        }
    }
}
