/*
 * Reads a text command from an animation event: ParseMessage turns it into a key/value map, the
 * Get helpers read typed values with defaults, and Handle either loads and places an effect or
 * arms a timed transform. The values it reads stay in fields, so after a Transform command,
 * UpdateTransform (called each frame by the owner) moves the given transform.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnimationEventHandler
{
    private Vector3 pos, rot, sca;
    private float aniTime;
    private float destroy;

    private bool transEnabled;
    /// <summary>
    /// Set by Transform; makes the next UpdateTransform record the start time and pose once.
    /// </summary>
    private bool inited;
    private float startTime;
    private Vector3 startScale;
    private Vector3 startPos;
    private Vector3 startRot;

    
    public void Handle(string message, CustomAnimationEvent e)
    {
        var map = ParseMessage(message);

        var type = GetString(map, "type");

        var birthplace = GetGameObjectByName(map, "bir", e);
        pos = GetVector3(map, "pos");
        rot = GetVector3(map, "rot");
        // Missing keys give Vector3.zero, except sca, which gives Vector3.one in both effect
        // creation and Transform.
        sca = GetVector3(map, "sca", Vector3.one);
        aniTime = GetFloat(map, "aniTime");
        destroy = GetFloat(map, "destroy");
        bool fixPoint = GetBool(map, "fix");

        // The callback reads pos, rot, sca and destroy from the fields when it runs, while
        // birthplace, fixPoint and map are this call's locals.
        if (type == "CreateEffect" && map.ContainsKey("path"))
        {
            e.LoadEffect(map["path"], (effectPrefab, isBundle) => {
                CreateEffect(e, effectPrefab, pos, rot, sca, fixPoint, birthplace, isBundle, map["path"], destroy);
            });
        }
        else if (type == "Transform")
        {
            Transform(e);
        }
    }

    public void UpdateTransform (Transform transform)
    {
        if (transEnabled)
        {
            if (inited)
            {
                startTime = Time.time;
                startScale = transform.localScale;
                startPos = transform.position;
                startRot = transform.eulerAngles;
                inited = false;
            }
            // Scale moves linearly toward sca as a target, while pos and rot are offsets from the
            // start: with aniTime 2 and pos (4,0,0), one second in gives startPos + (2,0,0). A
            // zero or negative aniTime makes this test false, so the division is skipped.
            if (Time.time < aniTime + startTime)
            {
                transform.localScale = startScale + (sca - startScale) / aniTime * (Time.time - startTime);
                transform.position = startPos + pos / aniTime * (Time.time - startTime);
                transform.eulerAngles = startRot + rot / aniTime * (Time.time - startTime);
            }
            if (aniTime <= 0)
            {
                transform.localScale = startScale + (sca - startScale);
                transform.position = startPos + pos;
                transform.eulerAngles = startRot + rot;
                transEnabled = false;
            }
        }
    }
    
    private void CreateEffect(CustomAnimationEvent e, GameObject effect, Vector3 pos, Vector3 rot, Vector3 scale, bool fixPoint, GameObject birthplace, bool isBundle, string path, float destroyTime)
    {
        if (effect == null) return;
        if (birthplace != null)
        {
            if (fixPoint) effect.transform.parent = birthplace.transform;

            // The offset is turned by the event owner's rotation and scaled by the birthplace
            // root's scale: unrotated, pos (0,1,0) with a uniform root scale of 2 puts the effect
            // 2 units above the birthplace.
            var position = Vector3.Scale(e.transform.rotation * pos, birthplace.transform.root.localScale);

            effect.transform.position = position + birthplace.transform.position;
            effect.transform.rotation = e.transform.rotation * Quaternion.Euler(rot);
            effect.transform.localScale = Vector3.Scale(effect.transform.localScale, scale);
            effect.transform.localScale = Vector3.Scale(effect.transform.localScale, birthplace.transform.root.localScale);
            
            effect.SetActive(true);
        }

        // With no birthplace the effect is neither placed nor activated, but it is still
        // destroyed; a zero or negative time falls back to five seconds.
        if (destroyTime <= 0f) destroyTime = 5f;
        GameObject.Destroy(effect, destroyTime);

    }

    private void Transform(CustomAnimationEvent e)
    {
        transEnabled = inited = true;
    }

    //map: type=CreateEffect@@bir=####@@pos=(0,0,0)@@rot=(0,0,0)@@sca=(0,0,0)

    public static Dictionary<string, string> ParseMessage(string message)
    {
        var d = new Dictionary<string, string>();
        var splits = message.Split(new string[] { "@@" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in splits)
        {
            var kv = item.Split('=');
            // An entry without exactly one '=', with an empty value or with the value null is
            // skipped; keys are trimmed, values are not, and a repeated key keeps its last value.
            if (kv.Length == 2 && kv[1] != string.Empty && kv[1] != "null")
            {
                d[kv[0].Trim()] = kv[1];
            }
        }
        return d;
    }
    
    public static GameObject GetGameObject(Dictionary<string, string> map, string key)
    {
        if (!map.ContainsKey(key)) return null;
        return Resources.LoadAssetAtPath(map[key], typeof(GameObject)) as GameObject;
    }

    public static GameObject GetGameObjectByName(Dictionary<string, string> map, string key, CustomAnimationEvent e)
    {
        if (!map.ContainsKey(key) || e == null) return null;

        // Tries the path as given, then with its first segment replaced by the owner's name, e.g.
        // Root/Hand on an owner named Hero becomes Hero/Hand; a path equal to the owner's name
        // returns the owner itself.
        var splits = map[key].Split('/');
        if(splits.Length > 0)
            splits[0] = e.gameObject.name;
        var v = string.Join("/", splits);

        var child = e.transform.Find(map[key]);

        if (child != null || (child = e.transform.Find(v)) != null) return child.gameObject;

        if (map[key] == e.gameObject.name || v == e.gameObject.name) return e.gameObject;

        return null;
    }

    public static Vector3 GetVector3(Dictionary<string, string> map, string key, Vector3 def = default(Vector3))
    {
        if (!map.ContainsKey(key)) return def;
        // Parentheses and commas are separators, so (1,2,3) gives three numbers; fewer than three
        // parts throw.
        var splits = map[key].Split(new string[] { ",", "(", ")" }, System.StringSplitOptions.RemoveEmptyEntries);
        return new Vector3(float.Parse(splits[0]), float.Parse(splits[1]), float.Parse(splits[2]));
    }

    public static float GetFloat(Dictionary<string, string> map, string key)
    {
        if (!map.ContainsKey(key)) return 0;
        return float.Parse(map[key]);
    }

    public static bool GetBool(Dictionary<string, string> map, string key)
    {
        if (!map.ContainsKey(key)) return false;
        return bool.Parse(map[key].ToLower());
    }

    public static string GetString(Dictionary<string, string> map, string key)
    {
        if (!map.ContainsKey(key)) return null;
        return map[key];
    }
}
