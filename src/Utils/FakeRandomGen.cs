/*
 * Hands out integers from a fixed range using Unity's shared random generator. The constructor
 * stores the bounds after rejecting an empty or inverted range, and next draws from low inclusive
 * to high exclusive.
 */
using System;
using UnityEngine;

namespace utils
{
    public class FakeRandomGen
    {
        private const int MOD = 32768;
        private const int LINEAR_MULTI = 1103515245;
        private const int OFFSET = 12345;
        
        private int seed;
        
        private int high;
        private int low;
        
        public FakeRandomGen(int low, int high, int seed)
        {
            // Requiring high > low keeps at least one value available; for example, low 3 and high
            // 4 makes next always return 3.
            if(high <= low)
            {
                throw new Exception("error random range!");
            }
            this.high = high;
            this.low = low;
            
            seed = UnityEngine.Random.Range(0, 100);
        }
        
        private int rand(int seed)
        {
            return (seed*LINEAR_MULTI+OFFSET)%MOD;
        }
        
        public int next()
        {
            return UnityEngine.Random.Range(this.low, this.high);
        }
    }
}
