/*
 * Sets every state of the object's Animation to speed once at Start, then removes itself.
 */
using UnityEngine;

public class UIAnimationSpeed : MonoBehaviour 
{
	public float speed = 1.0f;
	
	// Use this for initialization
	protected void Start () 
	{
		SetSpeed(this.speed);
		Destroy (this);
	}

	private void SetSpeed(float speed)
	{
		Animation ani = animation;
		if(ani!=null)
		{
			foreach (AnimationState state in ani) 
			{
        		state.speed = speed;
			}
		}
	}
}
