/*
 * Sets a UIList's columns and item margin every frame. Unless fixPosition is set, it also places
 * the list at the UIRoot's rect inset by margin, writing the position only when that rect differs
 * from the one read at Start.
 */
using UnityEngine;
using Dravonix.UI;

[RequireComponent(typeof(UIList))]
public class UIListLayout : MonoBehaviour
{
	public int cols;
	public Margin margin;
	public Margin itemMargin;
	public bool fixPosition;
	
	OULayoutObject parent;
	OULayoutObject self;
	UIList list;
	NRect rect;
	
	void Start()
	{
		list = GetComponent<UIList>();
		parent = OULayoutObject.Create(NGUITools.FindInParents<UIRoot>(gameObject).gameObject);
		self = OULayoutObject.Create(list);
		rect = self.Position;
		Update();
	}
	
	void Update()
	{
		list.Cols = cols;
		if (itemMargin != null) {
			list.ItemMargin = itemMargin;
		}
		if (!fixPosition) {
			UpdateLayoutPosition();
		}
	}
	
	void UpdateLayoutPosition()
	{
		NRect parentRect = OULayoutUtils.GetLayoutMargin(parent.Position, margin);
		if (parentRect != rect) {
			self.Position = parentRect;
		}
	}
}
