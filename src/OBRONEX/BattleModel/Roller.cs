/*
 * Wraps a FakeRandomGen built from low and high bounds and a seed, returning its next integer on
 * each call.
 */
using utils;

namespace OBRONEX.BattleModel
{
    public class Roller
    {
        private FakeRandomGen fakeGen;

        public Roller(int low, int high, int seed)
        {
            fakeGen = new FakeRandomGen(low, high, seed);
        }    

        public int nextInt()
        {
            return fakeGen.next();
        }
    }
}
