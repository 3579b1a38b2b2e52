/*
 * Picks items at random in proportion to integer weights: AddItem grows a running total, and Next
 * draws one number below it and walks the entries to the span containing it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class IntWeightGroupRandom<T>
{
    private int totalWeight;
    private List<RandomEntry> entries = new List<RandomEntry>();

    public void AddItem(int weight, T o)
    {
        // Zero or negative weights are dropped, which keeps every span non-empty.
        if (weight <= 0)
        {
            return;
        }

        entries.Add(new RandomEntry(weight, o));
        this.totalWeight += weight;
    }

    public T Next()
    {
        if (totalWeight <= 0)
        {
            return default(T);
        }

        // A single entry is returned without drawing a random number.
        if (this.entries != null && this.entries.Count == 1)
        {
            return this.entries[0].Value;
        }

        // Range with int arguments excludes the maximum. With weights 3 and 1, draws 0 to 2 pick
        // the first item and 3 picks the second, a 75/25 split.
        int value = UnityEngine.Random.Range(0, this.totalWeight);
        int n = 0;
        foreach (RandomEntry e in this.entries)
        {
            int start = n;
            int end = n + e.Weight;
            if (value >= start && value < end)
            {
                return e.Value;
            }

            n += e.Weight;
        }

        return default(T);
    }

    private class RandomEntry
    {
        public readonly int Weight;
        public readonly T Value;

        public RandomEntry(int weight, T value)
        {
            this.Weight = weight;
            this.Value = value;
        }
    }
}
