/*
 * Collects the effect steps of one action in the order they are added, and replays them through a
 * visitor or a foreach.
 */
using System.Collections.Generic;

namespace Dravonix
{
    // Action的效果结果，以准备好的数据结构存储。一个动作可能触发多个不同或相同效果，使用该结构可以挂接更加容易，且对远端动作传输亦十分友好
    public class ActionResult
    {
        readonly List<IStep> steps = new List<IStep>(16);

        public void Add(IStep step)
        {
            steps.Add(step);
        }

        /// <summary>
        /// Returning the struct enumerator of List lets foreach run here without allocating a boxed
        /// enumerator.
        /// </summary>
        public List<IStep>.Enumerator GetEnumerator()
        {
            return steps.GetEnumerator();
        }

        /// <summary>
        /// Steps are visited in insertion order, so a visitor sees the effects in the order they
        /// were produced.
        /// </summary>
        public void Accept(IStepVisitor visitor)
        {
            foreach(var step in steps)
            {
                step.Accept(visitor);
            }
        }
    }
}
