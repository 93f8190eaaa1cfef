/*
 * Exposes the alpha of each UIWidget on this object or below as proxies.
 */
using System.Collections.Generic;
using System.Linq;

public class GUIAnimationWidget : GUIAnimationComponent
{
    public override IEnumerable<AlphaProxy> AlphaProxies
    {
        get { return GetComponentsInChildren<UIWidget>().Select(x => new AlphaProxy.Widget(x)); }
    }
}
