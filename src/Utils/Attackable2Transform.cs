using UnityEngine;
using Extension;
using model;
using COK.Data;
using com.zenbezo.service;
using model.hero;
using DrasaNia.Core;

namespace utils
{
    public class Attackable2Transform
    {
        /// <summary>
        /// Always returns null, whatever unit is passed.
        /// </summary>
        public static Transform getRendererLayer(IBattleUnit atkable)
        {
            return null;
        }


    }
}
