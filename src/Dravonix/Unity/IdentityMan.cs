/*
 * Supplies the client identity: the stored fakeIdentity setting when useFakeId is on, otherwise
 * the device's unique identifier.
 */
using System;
using UnityEngine;

namespace Dravonix.Unity {

    public class IdentityMan {
        public IdentityMan() {
        }

        public static bool IsUsingFakeIdentiy {
            get {
                return Bean<GameData>.Instance.settings.useFakeId;
            }
        }

        public static string ClientIdentity {
            get {
                if (Bean<GameData>.Instance.settings.useFakeId) {
                    return Bean<GameData>.Instance.settings.fakeIdentity;
                } else {
                    return GetDeviceCode();
                }
            }
        }

        public static string GetDeviceCode() {
            // If reading the identifier throws, the error is logged and "-" is returned.
            string deviceCode = "-";
            try {
                deviceCode = SystemInfo.deviceUniqueIdentifier;
            }
            catch (Exception e) {
                LogMan.Error(e);
            }
            return deviceCode;
        }
    }

}
