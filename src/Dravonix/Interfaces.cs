namespace Dravonix
{
	/// <summary>
	/// Returns an int in the range between min and max. Bound inclusivity depends on the
	/// implementation.
	/// </summary>
	public interface IRandomGenerator
	{
		int RandomIntRange(int min, int max);
	}

	/// <summary>
	/// A seedable random source. The same seed reproduces the same Rand sequence.
	/// </summary>
	public interface IRandomCore
	{
		void SetSeed(int newseed);
		int GetSeed();
		int Rand();

	};

}
