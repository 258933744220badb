using UnityEngine;
using efx;
using model.skill;
using model;

/// <summary>
/// Drives the effect and skill managers each frame; at start it caches both managers and clears
/// them.
/// </summary>
class EffetsUpdater : MonoBehaviour
{
    private EfxManager efxManager;
    private SkillManager skillManager;

    void Start()
    {
        efxManager = GameManager.getInstance().getEfxManager();
        skillManager = GameManager.getInstance().getSkillManager();
        // Clearing on Start drops any effects and skills left from before this component started.
        efxManager.clear();
        skillManager.clear();
    }

    void Update()
    {
        // Each manager is advanced only if the lookup in Start returned one.
        if (efxManager != null)
        {
            efxManager.update();
        }
        if (skillManager != null)
        {
            skillManager.update();
        }
    }
}
