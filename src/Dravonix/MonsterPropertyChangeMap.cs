/*
 * Holds the multipliers and flat modifiers applied to a monster, keyed by change type and seeded
 * from DefaultMap. ChangeProperty compounds changes onto the current values and GetProperty reads
 * them. ResetToDefault restores the seed values, skipping the copy when nothing has changed since
 * the last reset.
 */
using System.Collections.Generic;

namespace Dravonix
{
        public class MonsterPropertyChangeMap
        {
                public MonsterPropertyChangeMap()
                {
                        map = new Dictionary<MonsterPropertyChangeType, long>(Singleton<MonsterPropertyChangeTypeEqualityComparer>.Instance);
                        // Fills the new map, because isDefault still holds its initial false.
                        ResetToDefault();
                }

                /// <summary>
                /// Set by ResetToDefault and cleared by every ChangeProperty, which is the only
                /// code that changes map after a reset.
                /// </summary>
                private bool isDefault;
                private readonly Dictionary<MonsterPropertyChangeType, long> map;
                /// <summary>
                /// Percentage entries start at 100, meaning no change; the flat defense entry
                /// starts at 0.
                /// </summary>
                static readonly Dictionary<MonsterPropertyChangeType, long> DefaultMap =
                    new Dictionary<MonsterPropertyChangeType, long>(Singleton<MonsterPropertyChangeTypeEqualityComparer>.Instance) {
                    {MonsterPropertyChangeType.MONSTER_PROP_ATK_PERCENTAGE, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DEF_PERCENTAGE, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DEF_CONST, 0},
                    {MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_RED, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_GREEN, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_BLUE, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_YELLOW, 100},
                    {MonsterPropertyChangeType.MONSTER_PROP_DMG_PERCENTAGE_PURPLE, 100},
        };

                /// <summary>
                /// The flat defense entry adds value. Every other entry is scaled by value percent
                /// with integer division: 100 scaled by 150 gives 150, then by 50 gives 75. Types
                /// outside DefaultMap are not in map, so the indexer throws KeyNotFoundException
                /// for them.
                /// </summary>
                public void ChangeProperty(MonsterPropertyChangeType changeType, int value)
                {
                        MarkAsNoneDefault();
                        if (changeType == MonsterPropertyChangeType.MONSTER_PROP_DEF_CONST)
                                map[changeType] += value;
                        else
                                map[changeType] = map[changeType] * value / 100;
                }

                public long GetProperty(MonsterPropertyChangeType changeType)
                {
                        return map[changeType];
                }

                public void ResetToDefault()
                {
                        if (isDefault)
                                return;

                        foreach (var pair in DefaultMap)
                        {
                                map[pair.Key] = pair.Value;
                        }
                        isDefault = true;
                }

                private void MarkAsNoneDefault()
                {
                        isDefault = false;
                }
        }
}
