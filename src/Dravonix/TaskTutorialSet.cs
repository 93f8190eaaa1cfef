/*
 * Network task that stores the list of visited tutorial ids and returns the list held in the
 * reply. The ids are packed one after another into an OctetsStream and sent in a TUTORIAL_SET
 * commit. The reply stream is read back one int at a time until its end, and only positive values
 * are kept.
 */
using UnityEngine;
using Dravonix.Unity;
using LANRAREL;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Realm;

namespace Dravonix
{
    public class TaskTutorialSet : DravonixNetworkTaskBase
    {
        public class Result
        {
            public List<int> visited;
        }

        private List<int> visited;

        public TaskTutorialSet(List<int> visited)
        {
            Global.Assert(visited != null);
            this.visited = visited;
        }

        public override void LocalDebugRun()
        {
        }

        protected override void RemoteTaskBegin()
        {
            OctetsStream stream = new OctetsStream();
            // An empty list sends an empty stream; the ints are written in list order.
            for(int i=0; i< visited.Count; ++i)
            {
                stream.marshal(visited[i]);
            }
            BeginCommit(TransactionType.TUTORIAL_SET);
            TutorialSet req = new TutorialSet();
            req.tutorial = stream;
            Send(req);
            EndCommit();
        }

        private void OnTutorialSet_Re(TutorialSet_Re re)
        {
            List<int> rc = new List<int>();
            if (re.tutorial != null)
            {
                OctetsStream tutorialStream = new OctetsStream(re.tutorial);
                while (!tutorialStream.eos())
                {
                    int v = tutorialStream.unmarshal_int();
                    // Zero and negative entries are dropped, so a reply of 3, 0, 7 yields [3, 7];
                    // a null reply stream yields an empty list.
                    if (v > 0)
                    {
                        rc.Add(v);
                    }
                }
            }

            SetFinishAccept(new Result(){visited = rc});
        }
    }
}
