/*
 * Marks a base-cell prototype and points at the icon sprite that BaseCellPool keeps.
 */
using UnityEngine;

public class GUICellBaseSprite : MonoBehaviour {

	public UISprite iconSprite;
}
