/*
 * Gives a hierarchy its own material copies and looks shaders up again. ReAssignMaterial walks
 * depth-first and clones each distinct shared material once; a dictionary maps each original to
 * its copy, so objects that shared a material still share one copy. ReloadMaterial replaces the
 * shader of each child's material with the shader that Shader.Find returns for the same name.
 */
using System.Collections.Generic;


namespace COTK.Helpers
{
  public static class TransformHelper
  {

    public static void ReAssignMaterial(this UnityEngine.Transform transform)
    {
      // A new dictionary per call means a second call clones the copies again.
      ReAssignMaterial(transform, new Dictionary<UnityEngine.Material, UnityEngine.Material>());
    }

    private static void ReAssignMaterial(UnityEngine.Transform root, Dictionary<UnityEngine.Material, UnityEngine.Material> mats)
    {
      //check particle
      if (root != null
                 && root.particleSystem != null
                 && root.particleSystem.renderer != null)
      {
        // The dictionary is keyed by the original material, so the copy is made only the first
        // time that original is seen.
        if (!mats.ContainsKey(root.particleSystem.renderer.sharedMaterial))
        {
          UnityEngine.Material newMat = new UnityEngine.Material(root.particleSystem.renderer.sharedMaterial);
          newMat.CopyPropertiesFromMaterial(root.particleSystem.renderer.sharedMaterial);
          mats.Add(root.particleSystem.renderer.sharedMaterial, newMat);
          root.particleSystem.renderer.sharedMaterial = newMat;
        }
        else
        {
          root.particleSystem.renderer.sharedMaterial = mats[root.particleSystem.renderer.sharedMaterial];
        }

      }

      if (root != null
          && root.renderer != null)
      {
        if (!mats.ContainsKey(root.renderer.sharedMaterial))
        {
          UnityEngine.Material newMat = new UnityEngine.Material(root.renderer.sharedMaterial);
          newMat.CopyPropertiesFromMaterial(root.renderer.sharedMaterial);
          mats.Add(root.renderer.sharedMaterial, newMat);
          root.renderer.sharedMaterial = newMat;
        }
        else
        {
          // An original seen before is swapped for its existing copy, not cloned again.
          root.renderer.sharedMaterial = mats[root.renderer.sharedMaterial];
        }
      }


      for (int i = 0; i < root.childCount; i++)
      {
        ReAssignMaterial(root.GetChild(i), mats);
      }
    }

    /// <summary>
    /// Only descendants are processed; the root transform's own renderer is left as it is.
    /// </summary>
    public static void ReloadMaterial(this UnityEngine.Transform scene, UnityEngine.AssetBundle bundle)
    {
      ReloadMaterial(scene, bundle, new System.Collections.Generic.HashSet<UnityEngine.Material>());
    }
    private static void ReloadMaterial(UnityEngine.Transform scene, UnityEngine.AssetBundle bundle, System.Collections.Generic.HashSet<UnityEngine.Material> loadedMat)
    {
      for (int i = 0; i < scene.childCount; ++i)
      {
        UnityEngine.Transform child = scene.transform.GetChild(i);
        if (child.renderer != null && !loadedMat.Contains(child.renderer.sharedMaterial))
        {
          // The shader is looked up again by its own name and assigned back to the shared
          // material.
          child.renderer.sharedMaterial.shader = UnityEngine.Shader.Find(child.renderer.sharedMaterial.shader.name);
          loadedMat.Add(child.renderer.sharedMaterial);
        }
        // The recursion goes through the public overload, so each level starts a new set, and
        // materials are skipped as duplicates only among the children of one transform.
        ReloadMaterial(child, bundle);
      }
    }
  }
}
