/// <summary>
/// Two axes only, X and Z, with the default values 0 and 1.
/// </summary>
enum Axis
{
	X,
	Z,
}
