/*
 * Component with empty Start and Update; it holds no state and does nothing.
 */
using UnityEngine;

public class GUIAudioHost : MonoBehaviour
{
 	public GUIAudioHost()
    {
    }
	void Start()
	{
		
	}
	
	void Update()
	{
	
	}
}
