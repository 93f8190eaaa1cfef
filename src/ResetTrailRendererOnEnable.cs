/*
 * On each enable, sets the trail's time to zero so that existing trail points expire. The next
 * Update then restores the time read from the trail on the first enable.
 */
using UnityEngine;

[AddComponentMenu("ArtCode/Reset Trail On Enable")]
public class ResetTrailRendererOnEnable :MonoBehaviour {

	private TrailRenderer trail;
	private float trailTime;
	private bool resetTrailOnNextFrame = false;
	
	void OnEnable()
	{
		if(trail==null)
		{
			trail = GetComponent(typeof(TrailRenderer)) as TrailRenderer;
			if (trail != null)
			{
				trailTime = trail.time;
			}
		}
		
		if (trail != null)
		{
			trail.time = 0;
			resetTrailOnNextFrame = true;
		}
	}
	
	void Update()
	{
		if (trail != null && resetTrailOnNextFrame)
		{
			trail.time = trailTime;
			resetTrailOnNextFrame = false;
		}
	}

}
