/*
 * Counts animation locks per FightAniLockReason so coroutines can wait until one reason, or every
 * reason, is released. AnimationAutoLock wraps one Lock/Unlock pair in a pooled IDisposable, so a
 * using block takes the lock at creation and releases it on Dispose.
 */
using System.Collections;

namespace Dravonix.UI
{

public class AnimationAutoLock : System.IDisposable
{
    /// <summary>
    /// Meant for a using statement: each call must be matched by one Dispose, or the reason stays
    /// counted and Wait or WaitAll keep yielding.
    /// </summary>
    public static AnimationAutoLock Lock(AnimationLockSystem sys, FightAniLockReason reason)
    {
        var auto = ObjectPool<AnimationAutoLock>.Alloc();
        auto.Begin(sys, reason);
        return auto;
    }

    public void Dispose()
    {
        End();
        ObjectPool<AnimationAutoLock>.Dealloc(this);
    }

    private void Begin(AnimationLockSystem sys, FightAniLockReason reason)
    {
        this.sys = sys;
        this.reason = reason;
        sys.Lock(reason);
    }

    private void End()
    {
        // The stored system and reason are cleared after unlocking so the pooled instance holds
        // nothing until its next Begin.
        sys.Unlock(reason);
        sys = null;
        reason = FightAniLockReason.None;
    }

    private AnimationLockSystem sys;
    private FightAniLockReason reason;
}

public class AnimationLockSystem
{
    public void Lock(FightAniLockReason reason)
    {
        refCount.AddCount((int)reason);
    }

    public void Unlock(FightAniLockReason reason)
    {
        refCount.DecCount((int)reason);
    }

    /// <summary>
    /// True while the counter for that reason is non-zero; the overload without a reason checks the
    /// total count.
    /// </summary>
    public bool IsLocked(FightAniLockReason reason) { return refCount.Count((int)reason) != 0; }
    public bool IsLocked() { return refCount.Count() != 0; }

    /// <summary>
    /// Yields one frame at a time until the reason is unlocked, and ends at once if it is already
    /// free.
    /// </summary>
    public IEnumerator Wait(FightAniLockReason reason)
    {
        while (IsLocked(reason)) {
            yield return null;
        }
    }

    public IEnumerator WaitAll()
    {
        while (IsLocked()) {
            yield return null;
        }
    }

    private readonly ReferenceCounter refCount = new ReferenceCounter();
}

} // namespace Dravonix.UI
