/*
 * Writes a Configuration through ProtobufHelper to the fixed file name config.bytes.
 */
using model;
using COTK.Helpers;

namespace COTK.Utils
{
    public class ConfigurationSaver
    {
        public static void SaveConfiguration(Configuration config)
        {
            ProtobufHelper.Save(config, "config.bytes");
        }
    }
}
