/*
 * Shared base for the game's server request tasks. It closes commits with the stored login serial
 * and turns data and server notifications into sync flags on the global GameData serial. Each
 * Need* check compares a version or timestamp from the notification with the one held in that
 * serial. All of them except the broadcast check write the new value back, so a given change is
 * reported only once. OnServerNotify finishes the task as a reboot when any of the three versions
 * changed, and in that case skips the activity and broadcast checks.
 */
using LANRAREL.Realm;

namespace Dravonix {
    public class DravonixNetworkTaskBase : NetworkTask {
        public DravonixNetworkTaskBase() : base(){
        }

        /// <summary>
        /// Closes the commit with the login serial held in GameData rather than a value from the
        /// caller; TaskLoginAndSyncRole calls the base overload with 0 instead.
        /// </summary>
        protected void EndCommit() {
            base.EndCommit(Bean<GameData>.Instance.net.serial.login_serial);
        }


        protected void OnDataNotify(DataNotify p) {
            if (NeedSyncFriend(p)) {
                Bean<GameData>.Instance.net.serial.need_sync_friend = true;
            }
            if (NeedSyncMail(p)) {
                Bean<GameData>.Instance.net.serial.need_sync_mail = true;
            }
        }

        protected void OnServerNotify(ServerNotify p) {
            if (NeedReboot(p)) {
                // Reboot takes priority: on this path the activity and broadcast versions are
                // neither compared nor stored.
                SetFinishReboot(Result.ServerNotifyReboot, 0);
            } else {
                if(NeedSyncActivity(p)) {
                    Bean<GameData>.Instance.net.serial.need_sync_activity = true;    
                }
                if (NeedSyncBroadcast(p)) {
                    Bean<GameData>.Instance.net.serial.need_sync_broadcast = true;    
                }
            }
        }

        protected bool NeedSyncFriend(DataNotify dataNotify) {
            DataSerial serial = Bean<GameData>.Instance.net.serial;
            if (serial.friend_timestamp != dataNotify.friend_timestamp) {
                serial.friend_timestamp = dataNotify.friend_timestamp;
                return true;
            }
            return false;
        }

        protected bool NeedSyncMail(DataNotify dataNotify) {
            DataSerial serial = Bean<GameData>.Instance.net.serial;
            if (serial.mail_timestamp != dataNotify.mail_timestamp) {
                serial.mail_timestamp = dataNotify.mail_timestamp;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Virtual so that a task can opt out. A mismatch in any one of the three versions triggers
        /// it, and all three are overwritten together.
        /// </summary>
        protected virtual bool NeedReboot(ServerNotify serverNotify) {
            DataSerial serial = Bean<GameData>.Instance.net.serial;
            if (serial.server_version != serverNotify.server_version ||
                serial.resource_version != serverNotify.resource_version ||
                serial.client_version != serverNotify.client_version) {
                serial.server_version = serverNotify.server_version;
                serial.resource_version = serverNotify.resource_version;
                serial.client_version = serverNotify.client_version;
                return true;
            }
            return false;
        }
        
        protected bool NeedSyncActivity(ServerNotify serverNotify) {
            DataSerial serial = Bean<GameData>.Instance.net.serial;
            if (serial.activity_version != serverNotify.activity_version ) {
                serial.activity_version = serverNotify.activity_version;
                return true;
            }
            return false;            
        }
        
        /// <summary>
        /// This check only compares: broadcast_version is not written back here, so it keeps
        /// returning true while the stored value differs.
        /// </summary>
        protected bool NeedSyncBroadcast(ServerNotify serverNotify) {
            DataSerial serial = Bean<GameData>.Instance.net.serial;
            if (serial.broadcast_version != serverNotify.broadcast_version ) {               
                return true;
            }
            return false;            
        }
    }

    
}
