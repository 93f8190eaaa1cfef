/*
 * Exposes the alpha of each UIPanel on this object or below as proxies.
 */
using System.Collections.Generic;
using System.Linq;

public class GUIAnimationPanel : GUIAnimationComponent
{
    public override IEnumerable<AlphaProxy> AlphaProxies
    {
        get { return GetComponentsInChildren<UIPanel>().Select(x => new AlphaProxy.Panel(x)); }
    }
}
