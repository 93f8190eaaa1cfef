/*
 * Serializable player settings: local-mode and identity flags plus visual and audio toggles, with
 * music and sound effects on by default.
 */
namespace Dravonix
{
    [System.Serializable]
    public class DataSettings
    {
        public bool isLocalMode;
        public bool useFakeId;
        public bool simplify_visual_effect;
        public string fakeIdentity = string.Empty;
        public bool play_music = true;
        public bool play_sound_effect = true;
    }
}
