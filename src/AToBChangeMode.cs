/// <summary>
/// Four sequential phases numbered 0 to 3, each defined as the previous value plus one.
/// </summary>
public enum AToBChangeMode
{
	ATime	= 0,
	AToBTime	= AToBChangeMode.ATime + 1,
	BTime	= AToBChangeMode.AToBTime + 1,
	BToATime	= AToBChangeMode.BTime + 1,
}
