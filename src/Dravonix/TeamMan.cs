/*
 * Thin access layer over the role's team data in GameData: looks up teams, checks a team against
 * the role's cost cap and leader rule, swaps members and grants card experience to a team's
 * members. OnInit must run first to cache GameData.
 */
using Dravonix;

namespace Dravonix
{
    public class TeamMan : Bean<TeamMan>
    {
        public override void OnInit()
        {
            this.data = Bean<GameData>.Instance;
        }

        public DataRoleTeam DefaultTeam
        {
            get
            {
                return this.data.net.team.DefaultTeam;
            }
        }

        public DataRoleTeam GetTeam(int teamid)
        {
            return this.data.net.team[teamid];
        }

        public Result IsValidTeam(DataRoleTeam team)
        {
            // The cost check comes first, so a team that is both too costly and leaderless reports
            // only TeamCostExceedRoleMax.
            if (team.Cost > this.data.net.role.CostMax)
            {
                return Result.TeamCostExceedRoleMax;
            }

            if (team.Leader == null)
            {
                return Result.TeamLeaderMustExist;
            }

            return Result.Success;
        }

        public void ReplaceMember(long oldserial, long serial)
        {
            this.data.net.team.ReplaceMember(oldserial, serial);
        }

        public void AddTeamCardExp(int team_id, int card_exp)
        {
            // Visits each of the MEMBER_COUNT slots; a missing team or empty slot is skipped, so
            // only present cards gain the experience.
            for (int i = 0; i < DataRoleTeam.MEMBER_COUNT; i++)
            {
                DataRoleTeam team = this.data.net.team[team_id];
                if (team != null)
                {
                    DataCard card = team.Member(i);
                    if (card != null)
                    {
                        Bean<CardMan>.Instance.UpgradeCard(card, card_exp);
                    }
                }
            }
        }

        GameData data;
    }
}
