/*
 * Creates a 3D model under a root Transform from a hero config, with scale defaulting to 1.
 */
using model.hero;
using UnityEngine;

namespace modelFactory
{
	public interface IAvatarModelFactory
	{
        Transform create3DModel(Transform root, HeroConfig hereConfig, float scele = 1f);
    }
}
