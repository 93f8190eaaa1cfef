/*
 * Checks and performs skill casts for the player's cards, using the card list, board and dungeon
 * state reached through the managers inherited from FightGameMan. Most per-card members go through
 * HasSkill first, so a bad index gives a failure code, false or null instead of an exception.
 * CastSkill itself checks only HasSkill, so the cooldown, count, dungeon and cell rules must be
 * checked beforehand through CanCastSkill. A cast that has an effect raises OnPlayVisualEffect and
 * then OnCastSkill before the effect is applied.
 */
using System;

namespace Dravonix
{
        public class FightSkillMan : FightGameMan
        {
                public FightSkillMan()
                {
                }

                /// <summary>
                /// Raised from CastSkill with the prepared visual effect, only when the cast has an
                /// effect and the card's skill configures one.
                /// </summary>
                public event Action<VisualEffect> OnPlayVisualEffect;
                /// <summary>
                /// Raised from CastSkill with the card index, its skill config and the target cell,
                /// after any visual effect and before the effect is applied.
                /// </summary>
                public event Action<int, ConfCardSkill, DataCellPos> OnCastSkill;

                /// <summary>
                /// True only when the index lies inside the card list and that card exists and
                /// carries a skill config. The bounds test runs first, so an out-of-range index
                /// never reaches the indexer.
                /// </summary>
                public bool HasSkill(int cardIndex)
                {
                        var cardList = PlayerMan.player.cardList;
                        return cardIndex >= 0 && cardIndex < cardList.Count
                            && cardList[cardIndex] != null && cardList[cardIndex].CardSkill != null;
                }

                /// <summary>
                /// Returns true when the dungeon or its config is missing, so skills stay off until
                /// both exist; otherwise the config's disable_skill flag decides.
                /// </summary>
                public bool IsSkillDiabled()
                {
                        if (this.DungeonMan.dungeon == null)
                        {
                                return true;
                        }
                        if (this.DungeonMan.dungeon.ConfDungeon == null)
                        {
                                return true;
                        }

                        var dungeon = this.DungeonMan.dungeon.ConfDungeon;
                        return dungeon.disable_skill;
                }

                public bool IsSkillCdStopped()
                {
                        // The player's property change map may be null, in which case the cooldown
                        // counts as running.
                        var map = PlayerMan.GetPlayerPropertyChangeMap();
                        return map != null && map.switches.StopSkillCd;
                }

                /// <summary>
                /// Returns the first failing rule in a fixed order, so a caller gets a single
                /// reason. The finished-or-killed dungeon check runs last, so any earlier failure
                /// hides it.
                /// </summary>
                public Result CanCastSkill(int cardIndex)
                {
                        if (!HasSkill(cardIndex))
                        {
                                return Result.CastFail_NoSkill;
                        }
                        if (IsSkillDiabled())
                        {
                                return Result.CastFail_SkillDiabled;
                        }

                        var card = PlayerMan.player.cardList[cardIndex];
                        if (card == null)
                        {
                                return Result.CastFail_NoCard;
                        }

                        // Runs before the count check. A card still cooling down while the
                        // cooldown is frozen reports CastFail_CdStopped even if its count is used
                        // up.
                        if (!card.IsCardSkillReady() && IsSkillCdStopped())
                                return Result.CastFail_CdStopped;

                        // A ready card with no count left, or a cooling card while the cooldown
                        // runs, reports CastFail_CountEmpty before the cooldown wait.
                        if (!card.SkillHasCountLeft())
                                return Result.CastFail_CountEmpty;

                        if (!card.IsCardSkillReady())
                                return Result.CastFail_WaitCd;

                        // A ready skill that would have no effect on the current player, board and
                        // dungeon state is refused.
                        if (!card.SkillHasAnyEffect(PlayerMan.player, BoardMan.board, this.DungeonMan.state))
                                return Result.CastFail_Ready_NoEffect;

                        if (this.DungeonMan.IsFinishedOrKilled())
                        {
                                return Result.CastFail_DungeonFinishedOrKilled;
                        }
                        return Result.Success;
                }

                /// <summary>
                /// Adds a target-cell test on top of the general checks; a failing general result
                /// is returned unchanged.
                /// </summary>
                public Result CanCastSkill(int cardIndex, DataCellPos pos)
                {
                        var result = CanCastSkill(cardIndex);
                        if (result != Result.Success)
                        {
                                return result;
                        }

                        var card = PlayerMan.player.cardList[cardIndex];
                        if (card == null)
                        {
                                return Result.CastFail_NoCard;
                        }

                        // The card's skill effect decides whether pos is a legal target on the
                        // current board.
                        var skill = card.SkillEffect;
                        if (!skill.CanCastOnCell(BoardMan.board, pos))
                        {
                                return Result.CastFail_BadCellPos;
                        }
                        return Result.Success;
                }

                /// <summary>
                /// Unlike the other per-card accessors this does not go through HasSkill, so
                /// cardIndex must already lie within the card list. A missing card or effect gives
                /// Empty.
                /// </summary>
                public DataCellPosSet GetSkillPosSet(int cardIndex)
                {
                        var card = PlayerMan.player.cardList[cardIndex];
                        if (card == null)
                        {
                                return DataCellPosSet.Empty;
                        }
                        var skill = card.SkillEffect;
                        if (skill == null)
                        {
                                return DataCellPosSet.Empty;
                        }

                        // Skills that need a board selection get every cell narrowed by the
                        // configured cell type and state; any other skill may target all cells.
                        if (skill.NeedSelectBoard)
                        {
                                return BoardMan.board.Filter(
                                    DataCellPosSet.All,
                                    skill.select_cell_type,
                                    skill.select_cell_state
                                );
                        }

                        return DataCellPosSet.All;
                }

                /// <summary>
                /// False for an invalid index or a card without a skill; otherwise the card's own
                /// readiness.
                /// </summary>
                public bool IsCardSkillReady(int cardIndex)
                {
                        if (HasSkill(cardIndex))
                        {
                                var card = PlayerMan.player.cardList[cardIndex];
                                return card.IsCardSkillReady();
                        }
                        return false;
                }

                /// <summary>
                /// An index without a skill does nothing. Nothing here checks cooldown, remaining
                /// count, a disabled dungeon or cell validity.
                /// </summary>
                public void CastSkill(int cardIndex, DataCellPos cellPos)
                {
                        if (HasSkill(cardIndex))
                        {
                                var card = PlayerMan.player.cardList[cardIndex];
                                var confSkill = PlayerMan.player.cardList[cardIndex].CardSkill;
                                var confEffect = confSkill.SkillEffect;

                                // Cast builds a result for this card and cell. Prepare is given
                                // the shared random source, board, player and dungeon state before
                                // HasEffect is read.
                                var castResult = confEffect.Cast(card, cellPos);

                                castResult.Prepare(
                                    Random,
                                    BoardMan.board,
                                    PlayerMan.player,
                                    this.DungeonMan.state,
                                    DataCell.InvalidCell
                                );

                                // Listeners hear of the cast only when it has an effect.
                                // Coordinator applies the effect after both notifications.
                                if (castResult.HasEffect)
                                {
                                        var confVfEffect = card.CardSkill.VisualEffect;

                                        if (confVfEffect != null)
                                        {
                                                NotifyPlayVisualEffect(
                                                    castResult.GetVisualEffect(
                                                        confVfEffect,
                                                        VisualEffect.Flag.PlayOnce
                                                    )
                                                );
                                        }

                                        NotifyCastSkill(cardIndex, confSkill, cellPos);
                                        castResult.TakeEffect(Coordinator);
                                }

                                // The cooldown restarts and castCount grows even when the cast had
                                // no effect, so an ineffective cast still counts toward the limit
                                // that SkillHasCountLeft checks.
                                card.BeginNormalCd();
                                card.castCount++;

                                // Shows the localized notice right after the cast that used the
                                // last count.
                                if (!card.SkillHasCountLeft())
                                {
                                        Coordinator.ShowFloatInfo(Locale.L("fight.skill.into.empty"));
                                }
                        }
                }

                public ConfCardSkill GetCardSkillByIndex(int cardIndex)
                {
                        if (HasSkill(cardIndex))
                        {
                                return PlayerMan.player.cardList[cardIndex].CardSkill;
                        }
                        return null;
                }

                public ConfSkillEffect GetSkillEffectByIndex(int cardIndex)
                {
                        if (HasSkill(cardIndex))
                        {
                                return PlayerMan.player.cardList[cardIndex].SkillEffect;
                        }
                        return null;
                }

                /// <summary>
                /// Listeners are invoked only when at least one is subscribed.
                /// </summary>
                protected void NotifyPlayVisualEffect(VisualEffect effect)
                {
                        if (OnPlayVisualEffect != null)
                        {
                                OnPlayVisualEffect(effect);
                        }
                }

                protected void NotifyCastSkill(int cardIndex, ConfCardSkill skill, DataCellPos pos)
                {
                        if (OnCastSkill != null)
                        {
                                OnCastSkill(cardIndex, skill, pos);
                        }
                }
        }
}
