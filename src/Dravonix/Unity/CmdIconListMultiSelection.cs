/*
 * Multi-selection over display icons where clicking does nothing, so the base toggle never runs;
 * refreshing data only empties Selection.
 */
namespace Dravonix.Unity
{
    public abstract class CmdIconListMultiSelection : CmdListMultiSelection<IDisplayIcon>
    {
        protected CmdIconListMultiSelection()
        {
        }

        public virtual string CornerTip { get { return null; } }

        public virtual void UpdateSelectionInData()
        {
            Selection.Clear();
        }

        public override void OnClick(IDisplayIcon item)
        {
        }
    }
}
