using System;
using System.Collections;
using DataStream.Engine.Job.Constant;

namespace DataStream.Engine.Job.Interface
{
    /// <summary>One of a Job's rule lists.</summary>
    public interface IJobRuleContainer : IEnumerable
    {
        JobClass JobClass { get; }

        Int32 Count { get; }

        Int32 IndexOf(Object rule);

        void Insert(Int32 index, Object rule);

        void RemoveAt(Int32 index);

        /// <summary>Moves the item at index by offset places (-1 one place up, 1 one down; nothing past either end).</summary>
        void MoveItem(Int32 index, Int32 offset);

        /// <summary>Moves the item one place up or down (nothing at either end).</summary>
        void MoveItem(Int32 index, Location location);
    }
}
