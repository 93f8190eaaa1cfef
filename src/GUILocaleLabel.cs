using UnityEngine;
using Dravonix;

// Locale the text content of a label.
[RequireComponent(typeof(UILabel))]
public class GUILocaleLabel : MonoBehaviour
{
	public string locale;
	public object[] Params { private get; set; }
	
	public void Start()
	{
		// A label with no parameters set gets an empty argument list.
		GetComponent<UILabel>().text = Locale.L(locale, Params ?? new object[0]);
		// The component removes itself after one fill, so later changes to Params have no effect.
		Destroy(this);
	}
}
