/*
 * Checks the registration attribute on AlbeRex by running its Register and Unregister against an
 * in-memory context. RecordingContext stores each created key as a dictionary of values under the
 * key's name and drops it on RemoveKey; its other members throw, so using any of them fails the
 * test. The test expects exactly one key, named from ToolboxControlsInstaller and the assembly's
 * full name, with "CYNOTEC" as its default value and the context's code base as Codebase, and
 * expects that key gone after unregistering.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.VisualStudio.Shell;
using Xunit;

namespace CYNOTEC.Controls.AlbeRex.Tests
{
    public class ToolboxTests
    {
        // Records what a registration writes, in place of Visual Studio's registry.
        private class RecordingContext : RegistrationAttribute.RegistrationContext
        {
            /// <summary>
            /// Maps each key name to the values written under it.
            /// </summary>
            public readonly Dictionary<string, Dictionary<string, object>> Keys = new Dictionary<string, Dictionary<string, object>>();

            /// <summary>
            /// The test checks this fixed code base against the value written to the key.
            /// </summary>
            public override string CodeBase => "file:///opt/controls/AlbeRex.dll";
            public override Type ComponentType => typeof(AlbeRex);
            public override string ComponentPath => throw new NotImplementedException();
            public override string InprocServerPath => throw new NotImplementedException();
            public override TextWriter Log => throw new NotImplementedException();
            public override RegistrationMethod RegistrationMethod => throw new NotImplementedException();
            public override string RootFolder => throw new NotImplementedException();

            /// <summary>
            /// A name created again gets a fresh, empty dictionary that replaces the earlier
            /// values.
            /// </summary>
            public override RegistrationAttribute.Key CreateKey(string name) => new RecordingKey(Keys[name] = new Dictionary<string, object>());
            public override void RemoveKey(string name) => Keys.Remove(name);
            public override string EscapePath(string str) => throw new NotImplementedException();
            public override void RemoveKeyIfEmpty(string name) => throw new NotImplementedException();
            public override void RemoveValue(string keyname, string valuename) => throw new NotImplementedException();
        }

        private class RecordingKey : RegistrationAttribute.Key
        {
            private readonly Dictionary<string, object> _values;

            public RecordingKey(Dictionary<string, object> values)
            {
                _values = values;
            }

            /// <summary>
            /// A later value with the same name overwrites an earlier one. The default value
            /// arrives under the empty name, which the test reads.
            /// </summary>
            public override void SetValue(string valueName, object value) => _values[valueName] = value;
            public override void Close() { }
            public override RegistrationAttribute.Key CreateSubkey(string name) => throw new NotImplementedException();
        }

        [Fact]
        public void RegistersTheAssemblyForTheCynotecTab()
        {
            // Assert.Single fails unless exactly one such attribute is declared on AlbeRex itself;
            // false skips inherited ones.
            RegistrationAttribute attribute = (RegistrationAttribute)Assert.Single(typeof(AlbeRex).GetCustomAttributes(typeof(RegistrationAttribute), false));
            RecordingContext context = new RecordingContext();

            attribute.Register(context);
            KeyValuePair<string, Dictionary<string, object>> key = Assert.Single(context.Keys);
            Assert.Equal(@"ToolboxControlsInstaller\" + typeof(AlbeRex).Assembly.FullName, key.Key);
            Assert.Equal("CYNOTEC", key.Value[string.Empty]);
            Assert.Equal(context.CodeBase, key.Value["Codebase"]);
            // The key must not carry a WPFControls value.
            Assert.False(key.Value.ContainsKey("WPFControls"));

            attribute.Unregister(context);
            // Unregister must take the key out again through RemoveKey.
            Assert.Empty(context.Keys);
        }
    }
}
