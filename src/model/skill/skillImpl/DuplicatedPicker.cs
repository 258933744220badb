/*
 * Returns count values, each the next number from a FakeRandomGen taken modulo len. The generator
 * persists across calls and repeats are possible. A len or count of 0 or less yields an empty
 * array.
 */
using System;
using System.Collections.Generic;
using utils;

namespace model.skill.skillImpl
{
    public class DuplicatedPicker : IndexPicker
    {
        private FakeRandomGen fakeGen;

        public DuplicatedPicker()
        {
            fakeGen = new FakeRandomGen(0, 1000, 0);
        }

        public int[] pickupIndexes(int len, int count)
        {
            LinkedList<int> index = new LinkedList<int>();
            while (count > 0 && len > 0)
            {
                count--;
                int val = fakeGen.next() % len;
                index.AddLast(val);
            }

            int[] res = new int[index.Count];
            index.CopyTo(res, 0);

            return res;
        }
    }
}
