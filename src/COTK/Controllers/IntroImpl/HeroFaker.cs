/*
 * Declares an empty class with only a no-argument constructor and no state.
 */
using OBRONEX.IntroSystem;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;
using model.hero;
using utils;

namespace COTK.Controllers.IntroImpl
{
    public class HeroFaker
    {
        public HeroFaker()
        {

        }
    }
}
