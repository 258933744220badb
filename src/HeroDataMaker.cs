/*
 * Unity component that builds a HeroData holding three heroes on Start. Each hero gets an ID,
 * 99999 experience and a new GUID. It serializes the data and writes the bytes to "hero01.bytes"
 * through BundleFileUtils.
 */
using System;
using UnityEngine;
using OBRONEX.BundleManager;
using DrasaNia.Framework;
using CYMEZO.Game;
using COTK.Models;

public class HeroDataMaker : MonoBehaviour
{
    public HeroDataMaker()
    {
    }

    void Start()
    {
        HeroData heroData = new HeroData();

        Hero hero = new Hero();
        hero.HeroID = 137;
        hero.Exp = 99999;
        // A new GUID is created each run, so the written file differs between runs even though the
        // IDs are fixed.
        hero.UniqueID = Guid.NewGuid();
        heroData.heroes.Add(hero);

        // The variable is reused, but each entry is a new Hero instance, so the list holds three
        // distinct objects.
        hero = new Hero();
        hero.HeroID = 20;
        hero.Exp = 99999;
        hero.UniqueID = Guid.NewGuid();
        heroData.heroes.Add(hero);

        hero = new Hero();
        hero.HeroID = 19;
        hero.Exp = 99999;
        hero.UniqueID = Guid.NewGuid();
        heroData.heroes.Add(hero);

        byte[] bytes = SerializationHelper.Serialize<HeroData>(heroData);
        BundleFileUtils.writeFileByByte("hero01.bytes", bytes);
    }

    void Update()
    {
    }
}
