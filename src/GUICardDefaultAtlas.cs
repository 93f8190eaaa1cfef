/*
 * Publishes the assigned UIAtlas and its name as static values in Awake; OnDestroy clears the
 * atlas but keeps the name.
 */
using UnityEngine;

[RequireComponent(typeof(UIAtlas))]
public class GUICardDefaultAtlas : MonoBehaviour
{
	public UIAtlas defaultAtlas;

	public static UIAtlas		DefaultAtlas		{ get; private set; }
	public static string		DefaultAtlasName	{ get; private set; }

	protected void Awake()
	{
		DefaultAtlas		= defaultAtlas;
		DefaultAtlasName	= defaultAtlas.name;
	}

	protected void OnDestroy()
	{
		DefaultAtlas = null;
    }
}
