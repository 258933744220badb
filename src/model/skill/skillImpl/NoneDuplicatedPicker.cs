/*
 * Picks up to count distinct indices from 0 to len - 1, in random order. The result has min(len,
 * count) entries, and is empty when either value is zero or negative.
 */
using System;
using System.Collections.Generic;
using model.fury;
using model;
using utils;

namespace model.skill.skillImpl
{
    public class NoneDuplicatedPicker: IndexPicker
    {        
        FakeRandomGen randomGen;
        public NoneDuplicatedPicker ()
        {
            randomGen = new FakeRandomGen(0, 1000, 0);
        }

        public int[] pickupIndexes(int len, int count)
        {
            LinkedList<int> availableIdx = new LinkedList<int>();
            for (int i=0;i<len;i++)
            {
                availableIdx.AddLast(i);
            }
            LinkedList<int> results = new LinkedList<int>();
            while (availableIdx.Count > 0 && count >0 && len > 0)
            {
                count--;
                // The walk below stops on the element at position rand in the remaining list. With
                // remaining {0, 2, 4} and rand 1 it picks 2, which is then removed so it cannot
                // repeat.
                int rand = randomGen.next() % availableIdx.Count;
                LinkedList<int>.Enumerator iter = availableIdx.GetEnumerator();
                int pick = -1;
                while (iter.MoveNext() && (rand>=0))
                {
                    rand--;
                    pick = iter.Current;
                }
                if (pick != -1)
                {
                    results.AddLast(pick);
                    availableIdx.Remove(pick);
                }
            }
            int[] retInts= new int[results.Count];
            results.CopyTo(retInts, 0);
            return retInts;
        }
    }
}
