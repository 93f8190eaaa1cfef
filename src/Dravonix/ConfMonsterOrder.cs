/*
 * Maps monster lists between server order and client order for one monster count.
 * order[clientIndex] holds the server index, and the two list methods apply that mapping in
 * opposite directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    [XmlType("monsterorder")]
    [System.Serializable]
    public class ConfMonsterOrder {
        public int count;
        public int[] order;

        /// <summary>
        /// Example: order {2,0,1} with server list [A,B,C] gives client list [C,A,B]. ToServer
        /// turns [C,A,B] back into [A,B,C], and ToClientIndex(0) returns 1.
        /// </summary>
        public List<T> ToClient<T>(List<T> server) {
            var result = new List<T>();
            foreach (int serverIndex in order) {
                result.Add(server[serverIndex]);
            }
            return result;
        }

        public int ToClientIndex(int serverIndex) {
            return ArrayExtension.IndexOfEx(order, serverIndex);
        }

        public List<T> ToServer<T>(List<T> client) {
            var result = new List<T>();
            CollectionUtils.Resize(result, client.Count);
            for (int i = 0; i < order.Length; ++i) {
                int serverIndex = order[i];
                result[serverIndex] = client[i];
            }
            return result;
        }

        public int ToServerIndex(int clientIndex) {
            return order[clientIndex];
        }
    } // ConfMonsterOrder
}
