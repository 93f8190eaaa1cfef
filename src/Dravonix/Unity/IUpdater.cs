/*
 * Reports update progress as an info string and a current-out-of-maximum step count.
 */
namespace Dravonix.Unity 
{
    public interface IUpdater
    {
        string Info { get; }
        int MaxProgress { get; }
        int CurrentProgress { get; }
    }
}
