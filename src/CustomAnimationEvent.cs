/*
 * Passes animation event messages to a fresh AnimationEventHandler, which then receives this
 * object's transform every frame, and clones effect bundles by file name, reporting the result
 * through a callback.
 */
using LitJson;
using UnityEngine;
using System.IO;

public class CustomAnimationEvent : MonoBehaviour
{
    public const string EVENT_CREATE_EFFECT = "CreateEffect";
    public const string EVENT_TRANSFORM     = "Transform";

    private AnimationEventHandler handler = null;

	private void Update()
	{
		if (handler != null)
		{
			handler.UpdateTransform(transform);
		}
	}

    public void Invoke(string message)
    {
        // Each message replaces the previous handler, so only the latest one keeps getting
        // transform updates.
        handler = new AnimationEventHandler();
        handler.Handle(message, this);
    }

    public void LoadEffect(string path, System.Action<GameObject, bool> onComplete)
    {
        string name = Path.GetFileNameWithoutExtension(path);
        string bundle = Dravonix.BundlePath.GetByName(name);

        GameObject effect = Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.CloneWithReferenceCount(bundle);
        // onComplete receives false when the clone fails.
        if (effect != null)
        {
            onComplete(effect, true);
        }
        else
        {
            onComplete(null, false);
        }
    }
}
