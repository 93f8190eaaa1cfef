/*
 * A card-icon text menu over the given items, built with its root command.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class CmdSearchFriendsResult : CmdTextMenu
{
	public override CmdTextListSelection.ListUIType ListUI => CmdTextListSelection.ListUIType.CardIcon;

	public CmdSearchFriendsResult(IEnumerable root, CmdTextMenu rootCmd)
		:base(root, rootCmd)
	{
	}
}
