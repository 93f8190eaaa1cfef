/*
 * Plain holder of two strings, gameLogic and rev, with no XML or serializable attributes.
 */
namespace Dravonix
{
	public class ConfConfigDataMD5
	{
		public string gameLogic;
		public string rev;
	}
}
