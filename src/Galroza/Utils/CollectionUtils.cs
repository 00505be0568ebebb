/*
 * Shuffles a list in place, walking from the end and swapping each slot with a random slot at or
 * before it; Unity's integer Range excludes its maximum, so n + 1 lets k land on n itself.
 */
using System.Collections.Generic;
using UnityEngine;
using Galroza.Utils;

namespace Galroza.Utils
{
    public class CollectionUtils
    {
        public static void Shuffle<T>(List<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = UnityEngine.Random.Range(0, n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
