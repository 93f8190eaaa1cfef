/*
 * Decides whether a monster may use an action now. Accept checks, in order, the optional
 * condition, the per-policy use cap, the start and interval schedule and a percentage roll, and
 * rejects at the first check that fails.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("monster_action_policy")]
	public class ConfMonsterActionPolicy {
		[ID]
		public int id;
		[Locale]
		public string name;

		public ConfConditionAll condition;

		public int max_count;

		public int action_start;
		public int action_interval;

		[Range(0, 100)]
		public int probability;

		[RefID(dict = typeof(ConfMonsterAction))]
		public int action_id;

		public ConfMonsterActionPolicy() { }

		public bool Accept(IRandomGenerator random, ConditionMonsterActionContext context) {

			if (this.condition != null && !this.condition.Test(context)) {
				return false;
			}

			DataMonster monster = context.monster;

			// A max_count of zero disables the cap; with 3, the policy is refused once the
			// monster's count for this id reaches 3.
			if (max_count > 0 && max_count <= monster.GetPolicyCount(this.id)) {
				return false;
			}

			// Example with start 3 and interval 2: action counts 3, 5 and 7 pass, 4 and 6 fail,
			// and counts below 3 fail.
			if (this.action_interval > 0 && action_start > 0) {
				if (monster.actionCount < action_start) {
					return false;
				}

				if (monster.actionCount > action_start) {
					int n = (monster.actionCount - action_start) % action_interval;
					if (n != 0)
						return false;
				}
			}

			// The roll is drawn only when every earlier check has passed and probability is
			// positive, so rejected policies leave the generator untouched.
			if (this.probability > 0) {

				if (random.RandomIntRange(1, 101) > this.probability) {
					return false;
				}

			}

			return true;
		}

	}
}
