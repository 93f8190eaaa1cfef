/*
 * Single-selection list over display icons whose click handler does nothing and that has no corner
 * tip.
 */
namespace Dravonix.Unity
{
    public abstract class CmdIconListSelection : CmdListSelection<IDisplayIcon>
    {
        protected CmdIconListSelection()
        {
        }

        public virtual string CornerTip { get { return null; } }

        public override void OnClick(IDisplayIcon item)
        {
        }
    }
}
