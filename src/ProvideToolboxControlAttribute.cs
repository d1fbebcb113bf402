/*
 * Writes and removes a Visual Studio registration key that lets the toolbox install the controls
 * from the assembly of the registered type. Register stores the tab name, the assembly code base
 * and, if requested, a WPF flag; Unregister deletes the same key.
 */
using Microsoft.VisualStudio.Shell;

namespace CYNOTEC.Controls
{
    /// <summary>
    /// Registers the assembly of the control that carries it for a tab of the Visual Studio toolbox.
    /// </summary>
    public sealed class ProvideToolboxControlAttribute : RegistrationAttribute
    {
        private const string ToolboxControlsInstallerPath = "ToolboxControlsInstaller";

        private readonly string _name;
        private readonly bool _isWpfControls;

        public ProvideToolboxControlAttribute(string name, bool isWpfControls)
        {
            _name = name;
            _isWpfControls = isWpfControls;
        }

        public override void Register(RegistrationContext context)
        {
            using (Key key = context.CreateKey(GetKeyName(context)))
            {
                // The default value names the toolbox tab.
                key.SetValue(string.Empty, _name);
                key.SetValue("Codebase", context.CodeBase);
                // When the flag is false, no WPFControls value is written at all.
                if (_isWpfControls)
                {
                    key.SetValue("WPFControls", "1");
                }
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            context.RemoveKey(GetKeyName(context));
        }

        private static string GetKeyName(RegistrationContext context)
        {
            // Register and Unregister both build the key name here, so they address the same key:
            // "ToolboxControlsInstaller\" plus the assembly's full name.
            return ToolboxControlsInstallerPath + "\\" + context.ComponentType.Assembly.FullName;
        }
    }
}
