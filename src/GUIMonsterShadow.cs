/*
 * Attaches a blob shadow to a monster model and keeps it under the pelvis bone. AddShadow adds the
 * component, clones the prototype as a child and sizes it from the BoxCollider width. Each frame,
 * Update moves the shadow horizontally to the pelvis position relative to the model, holding it at
 * a small fixed height.
 */
using UnityEngine;

public class GUIMonsterShadow : MonoBehaviour
{
    private const float SHADOW_HEIGHT = 0.01f;
    private const float SHADOW_SCALE  = 1.5f;

    private GameObject  shadow;
    private Transform   transPelvis;
    private Transform   transShadow;
    private Transform   trans;

    public static void AddShadow(GameObject monsterModel, GameObject protoShadow)
    {
        var monsterShadow = monsterModel.AddComponent<GUIMonsterShadow>();
        monsterShadow.Init(protoShadow);
    }
    
    private void Init(GameObject protoShadow)
    {
        shadow = Object.Instantiate(protoShadow, Vector3.zero, Quaternion.identity) as GameObject;
        trans = transform;
        transPelvis = Dravonix.Unity.GameObjectUtil.FindDescendantTransform(trans, "Bip001_Pelvis");
        transShadow = shadow.transform;
        transShadow.parent = transform;
		Vector3 scale = Vector3.one;

		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			// Both horizontal axes use box.size.x, so a box 2 wide gives a shadow scale of (3, 1,
			// 3); without a BoxCollider the scale stays (1, 1, 1).
			scale.Scale(new Vector3(box.size.x * SHADOW_SCALE, 1, box.size.x * SHADOW_SCALE));
		}

		transShadow.localScale = scale;
        transShadow.localPosition = new Vector3(0, SHADOW_HEIGHT, 0);
    }
    
    void Update()
    {
    	if (transShadow && transPelvis)
		{
			Vector3 relativePos = Dravonix.Unity.GameObjectUtil.GetRelativePos(transform, transPelvis, Vector3.zero);
			relativePos.y = SHADOW_HEIGHT;
			transShadow.localPosition = relativePos;
		}
    }
	
	public void Invoke(string param)
    {
    }
}
