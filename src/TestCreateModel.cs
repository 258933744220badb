/*
 * Cycles through hero models for testing. Start initialises configuration and creates the first
 * model, and Update replaces it every five seconds until heroID reaches 50. createModel makes a
 * fresh "root" object, advances heroID to the next id whose HeroSource Type is 0, and builds that
 * hero's 3D model under the new object.
 */
using UnityEngine;
using ui;
using model;
using OBRONEX.BundleManager;
using modelFactory;
using DrasaNia.Framework;
using CYMEZO.Game;

public class TestCreateModel : MonoBehaviour
{
    GameObject owner = null;
    float startTime = 0.0f;
    int heroID = 0;
    // Use this for initialization
    void Start()
    {
        GameManager.getInstance().initConfiguration();
        createModel();
        heroID = 0;
    }

    void createModel()
    {
        owner = new GameObject();
        owner.name = "root";
        GeneralModelFactory factory = GeneralModelFactory.getInstance();

        // The scan starts after the last id shown, so each pass picks a different hero.
        while (true)
        {
            heroID++;
            HeroSource source = SourceCache<HeroSource>.GetSource(heroID);
            if ((int)source.Type == 0)
            {
                break;
            }
        }
        Debug.Log("create :" + heroID);
        factory.create3DModel(owner.transform, GameManager.getInstance().getConfig().getHeroConfig(heroID), 1.0f, null);
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Once heroID is 50 or more, the current model is destroyed and no new one is created.
        if (Time.time - startTime >= 5)
        {
            if (owner != null)
            {
                Destroy(owner);
            }
            if (heroID < 50)
            {
                createModel();
            }
        }
    }
}
