/*
 * Scrolls a renderer material's main texture offset after an initial delay, using per-axis speeds
 * and a material index from a UVANI settings object edited in the inspector.
 */
using UnityEngine;

	

	public class tp_UVanimatior : MonoBehaviour 
	{
		public UVANI uvOffsetAnimation;
		float _startTime;
		float offsetX = 0f;
		float offsetY = 0f;
		public float firstinterval = 5f;

		// Use this for initialization
		void Start () {
			_startTime = Time.time;
		}
	
		// Update is called once per frame
		void Update () 
		{
			// Nothing scrolls until firstinterval seconds after Start.
			if (Time.time - _startTime < firstinterval) {
						return;
				}
			if (uvOffsetAnimation.useXAnimation) 
			{
				offsetX += Time.deltaTime * uvOffsetAnimation.xScrollSpeed;
				
				// Wraps the offset: 0.95 plus 0.1 gives 1.05 and then 0.05; with a negative speed
				// the remainder stays between -1 and 0.
				offsetX %= 1.0f;
			}
			
			if (uvOffsetAnimation.useYAnimation) 
			{
				offsetY += Time.deltaTime * uvOffsetAnimation.yScrollSpeed;
				
				offsetY %= 1.0f;
			}

			if (uvOffsetAnimation.useXAnimation || uvOffsetAnimation.useYAnimation) 
			{
				Material targetMaterial = this.renderer.material;
			
				// Index 0 or an index outside the materials array falls back to renderer.material.
				if(uvOffsetAnimation.m_materialIndex>0&& uvOffsetAnimation.m_materialIndex<this.renderer.materials.Length)
					targetMaterial = this.renderer.materials[uvOffsetAnimation.m_materialIndex];
				targetMaterial.mainTextureOffset = new Vector2 (offsetX, offsetY);
				
			}

		}
		

}

/// <summary>
/// The UV scroll settings of one tp_UVanimatior, edited in the inspector.
/// </summary>
[System.Serializable]
public class UVANI
{
	public bool useXAnimation;
	public bool useYAnimation;
	public float xScrollSpeed;
	public float yScrollSpeed;
	public int m_materialIndex;
}
