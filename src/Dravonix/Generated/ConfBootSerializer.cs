/*
 * Round-trips the ConfBoot settings as a presence byte, seven booleans and three enum values
 * stored as Int32, in alphabetical order of field name. A non-null record is always 20 bytes: 1 +
 * 7 × 1 + 3 × 4.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBootSerializer
    {
        public ConfBootSerializer() { } // constructor
        public static ConfBoot Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBoot(){
                auto_update_res = o.ReadBoolean(),
                build_update_with_official_server = o.ReadBoolean(),
                build_update_with_test_server = o.ReadBoolean(),
                configFormat = (DravonixDataFormat)o.ReadInt32(),
                instant_log = o.ReadBoolean(),
                log_level = (LogLevel)o.ReadInt32(),
                notify_validation_error = o.ReadBoolean(),
                saveFormat = (DravonixDataFormat)o.ReadInt32(),
                send_crash_log = o.ReadBoolean(),
                serverlist = o.ReadBoolean(),
            };
        }
        public static void Write(BinaryWriter o, ConfBoot c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.auto_update_res);
            o.Write(c.build_update_with_official_server);
            o.Write(c.build_update_with_test_server);
            // Enum fields need the explicit int cast to select Write(int), the 4-byte form that
            // ReadInt32 consumes.
            o.Write((int) c.configFormat);
            o.Write(c.instant_log);
            o.Write((int) c.log_level);
            o.Write(c.notify_validation_error);
            o.Write((int) c.saveFormat);
            o.Write(c.send_crash_log);
            o.Write(c.serverlist);
        }
    }
}
