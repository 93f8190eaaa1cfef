/*
 * Visitor pattern over fight steps. IStepVisitor has one Visit overload for each step class, so an
 * Accept body calling visitor.Visit(this) reaches the overload for that class without type checks.
 * Adding a step type means adding an overload here, and then every IStepVisitor implementer must
 * add it too or it fails to compile.
 */
namespace Dravonix
{
    public interface IStep
    {
        /// <summary>
        /// Overloads are chosen at compile time from the static type of this, so each step class
        /// needs its own Accept; an inherited body would call the base type's overload.
        /// </summary>
        void Accept(IStepVisitor visitor);
    }
    public interface IStepVisitor
    {
        void Visit(StepAddBuff addBuff);
        void Visit(StepAddDebuff addDebuff);
        void Visit(StepAddMonsterActionCount addActionCount);
        void Visit(StepAfterCardAttack afterAttack);
        void Visit(StepBeforeCardAttack beforeCardAttack);
        void Visit(StepBeforeMonsterAction beforeMonsterAction);
        void Visit(StepCardAttack cardAttack);
        void Visit(StepCardSkillCoolDown cooldown);
        void Visit(StepCastSkill stepCastSkill);
        void Visit(StepChangeCells changeCells);
        void Visit(StepComboEnded comboEnded);
        void Visit(StepDropAndGenerateCells dropCells);
        void Visit(StepDungeonLose dungeonLose);
        void Visit(StepDungeonRevive revive);
        void Visit(StepDungeonWin win);
        void Visit(StepFloatTextInfo info);
        void Visit(StepWaitUnlock unlock);
        void Visit(StepGotMoney stepGotMoney);
        void Visit(StepHealMonster healMonster);
        void Visit(StepHealPlayer healPlayer);
        void Visit(StepHurtMonster hurtMonster);
        void Visit(StepHurtPlayer hurtPlayer);
        void Visit(StepMonsterAction monsterAction);
        void Visit(StepMonsterAttackAnimation ani);
        void Visit(StepMonsterChangeModel monsterChangeModel);
        void Visit(StepMonsterOver monsterOver);
        void Visit(StepMonsterShout shout);
        void Visit(StepBattleStart battleStart);
        void Visit(StepBattleEnd battleEnd);
        void Visit(StepPlayerChangeProperty changeProperty);
        void Visit(StepPlayVisualEffect stepPlayVisualEffect);
        void Visit(StepRemoveBuff removeBuff);
        void Visit(StepRemoveCells removeCells);
        void Visit(StepRemoveDebuff removeDebuff);
        void Visit(StepRemoveSpecialCells removeCells);
        void Visit(StepRemoveStyle style);
        void Visit(StepResetBoard resetBoard);
        void Visit(StepRestoreDungeon changeCells);
        void Visit(StepSelectMonster selectMonster);
        void Visit(StepSkillRemoveCells removeCells);
        void Visit(StepStartDungeon startDungeon);
        void Visit(StepStartRound stepStartRound);
        void Visit(StepStoreAttack storeAttack);
        void Visit(StepSwapCells swapCells);
    }
}
