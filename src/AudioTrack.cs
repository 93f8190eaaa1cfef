/*
 * Holds one audio clip and named segments of it, each a start time and length; the indexer returns
 * the first segment with the given name, or null.
 */
using UnityEngine;
using System.Linq;


public class AudioTrack : MonoBehaviour {

    [System.Serializable]
    public class Clip
    {
        public string name;
        public float begin;
        public float length;
    }
    public AudioClip clipSource;
    public Clip[] clips;

    /// <summary>
    /// Retrieve the clip by name.
    /// </summary>

    public Clip this[string spriteName] { get { return clips.FirstOrDefault(c => c.name == spriteName); } }
    
}
