/*
 * Implements the IBehavior contract with an act method that performs no work.
 */
using UnityEngine;
using utils;
using OBRONEX.BattleModel;
using model;
using efx;

namespace COTK.Controllers
{
    public class CheckBattleEnd : IBehavior
    {

        public void act()
        {
        }
    }
}
