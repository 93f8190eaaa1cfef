/*
 * Declares an empty marker attribute; it holds no data and no behavior.
 */
using System;

namespace Dravonix
{
    public class NonGameLogicAttribute : System.Attribute
    {
    }
}
