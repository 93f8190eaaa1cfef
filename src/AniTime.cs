/*
 * Starts the Animator's current layer-0 state at a random normalized time up to startTimeRandMax,
 * and each late update turns the object to face its movement since the last frame.
 */
using UnityEngine;

public class AniTime : MonoBehaviour
{
	private Animator animator;
	public float startTimeRandMax=0;
	Vector3 lastPos;


	void Awake()
	{
		animator=gameObject.GetComponent<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
		if(animator!=null)
		{
			animator.Play(animator.GetCurrentAnimatorStateInfo(0).nameHash, 0, Random.Range(0, startTimeRandMax));
		}
	}

	void LateUpdate()
	{
		if (lastPos != Vector3.zero && transform.position != lastPos)
		{
			var rot = Quaternion.LookRotation(transform.position - lastPos);
			transform.rotation = rot;
		}
		lastPos = transform.position;

	}

}
