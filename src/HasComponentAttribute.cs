/*
 * Property attribute that stores the component types passed to it for the marked field.
 */
using System;
using UnityEngine;

public class HasComponentAttribute : PropertyAttribute {
    public readonly Type[] ComponentTypes;
    public HasComponentAttribute(params Type[] componentTypes) {
        this.ComponentTypes = componentTypes;
    }
}
