/*
 * A list that drops its oldest items from the front once it holds more than its maximum size; the
 * parameterless constructor sets no practical limit.
 */
using System.Collections.Generic;
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class LimitedSizeList<T> : List<T>
    {
        private int maxSize;

        public LimitedSizeList(int maxSize) : base()
        {
            this.maxSize = maxSize;
        }

        public LimitedSizeList() : base()
        {
            maxSize = int.MaxValue;
        }

        public void EnforceNewMaxSize(int newMax)
        {
            maxSize = Mathf.Clamp(newMax, 1, int.MaxValue);

            if (Count > maxSize)
            {
                int removeThisMany = Count - maxSize;
                RemoveRange(0, removeThisMany);
            }
        }

        /// <summary>
        /// Add hides List.Add rather than overriding it, so calls made through a List reference, or
        /// through AddRange or Insert, skip the trimming.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);

            if (Count > maxSize)
            {
                RemoveAt(0);
            }
        }

    }
}
