/*
 * Unity property attribute that carries a single inEditMode flag.
 */
using UnityEngine;

public class DoActionAttribute : PropertyAttribute {
    public bool inEditMode;
}
