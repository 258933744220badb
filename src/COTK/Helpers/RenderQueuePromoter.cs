/*
 * Walks a transform hierarchy depth-first and either shifts, sets or logs the render queue of each
 * distinct shared material on particle renderers and plain renderers. Each recursive walker
 * carries one HashSet of already-handled materials down the whole recursion, so a material shared
 * by several objects is changed or logged once per call. SetRendererQueue with depths works
 * separately: it rebases NGUI panel and widget depths while keeping their relative order. Because
 * sharedMaterial is the asset itself, a change reaches every renderer using that material,
 * including renderers outside this hierarchy.
 */
using System.Collections.Generic;

namespace COTK.Helpers
{
  public static class RenderQueuePromoter
  {
    public static void PromoteRendererQueue(this UnityEngine.Transform root, int count)
    {

      // A fresh set per call means each material is promoted once per call, so calling this twice
      // adds count twice.
      PromoteMaterialRendererQueue(root, count, new HashSet<UnityEngine.Material>());
    }

    /// <summary>
    /// Shifts all panels so the smallest panel depth becomes baseRendererQueue, then shifts all
    /// widgets so the smallest widget depth becomes deltaRendererQueue; for example, panels at 3
    /// and 5 with base 10 give a delta of 7 and end at 10 and 12.
    /// </summary>
    public static void SetRendererQueue(this UnityEngine.Transform root, int baseRendererQueue, int deltaRendererQueue)
    {
      UIPanel[] panels = root.GetComponentsInChildren<UIPanel>();
      // With no panels the minimum stays int.MaxValue, but the shifting loop then has nothing to
      // change.
      int minPanelDepth = int.MaxValue;
      foreach (UIPanel panel in panels)
      {
        if (panel.depth < minPanelDepth)
        {
          minPanelDepth = panel.depth;
        }
      }
      //change panel depth
      int deltaPanelDepth = baseRendererQueue - minPanelDepth;
      foreach (UIPanel panel in panels)
      {
        panel.depth = panel.depth + deltaPanelDepth;
      }

      UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
      // The same variable is reused to hold the smallest widget depth.
      minPanelDepth = int.MaxValue;
      foreach (UIWidget widget in widgets)
      {
        if (widget.depth < minPanelDepth)
        {
          minPanelDepth = widget.depth;
        }
      }
      //change widget depth
      deltaPanelDepth = deltaRendererQueue - minPanelDepth;
      foreach (UIWidget widget in widgets)
      {
        widget.depth = widget.depth + deltaPanelDepth;
      }
    }

    /// <summary>
    /// Sets an absolute queue value rather than adding to it; the set keeps a material reached
    /// through both renderer checks from being handled twice.
    /// </summary>
    private static void SetRendererQueue(UnityEngine.Transform root, int rendererQueue, HashSet<UnityEngine.Material> mats)
    {
      //check particle
      if (root != null
                 && root.particleSystem != null
                 && root.particleSystem.renderer != null
                 && !mats.Contains(root.particleSystem.renderer.sharedMaterial))
      {
        root.particleSystem.renderer.sharedMaterial.renderQueue = rendererQueue;
        mats.Add(root.particleSystem.renderer.sharedMaterial);
      }

      if (root.renderer != null
          && mats != null
          && !mats.Contains(root.renderer.sharedMaterial))
      {
        root.renderer.sharedMaterial.renderQueue = rendererQueue;
        mats.Add(root.renderer.sharedMaterial);
      }


      for (int i = 0; i < root.childCount; i++)
      {
        SetRendererQueue(root.GetChild(i), rendererQueue, mats);
      }
    }

    /// <summary>
    /// Logs each sprite's atlas name with its material's queue, then each distinct renderer
    /// material once, as name:queue.
    /// </summary>
    public static void DisplayRendererQueue(this UnityEngine.Transform root)
    {
      //for sprites debug
      UISprite[] sprites = root.GetComponentsInChildren<UISprite>();
      foreach (UISprite sprite in sprites)
      {
        UnityEngine.Debug.Log(sprite.atlas.name + ":" + sprite.material.renderQueue);
      }

      DisplayMaterialRendererQueue(root, new HashSet<UnityEngine.Material>());
    }

    private static void DisplayMaterialRendererQueue(UnityEngine.Transform root, HashSet<UnityEngine.Material> mats)
    {
      //check particle
      if (root != null
                 && root.particleSystem != null
                 && root.particleSystem.renderer != null
                 && !mats.Contains(root.particleSystem.renderer.sharedMaterial))
      {
        UnityEngine.Debug.Log(root.particleSystem.renderer.sharedMaterial.name + ":" + root.particleSystem.renderer.sharedMaterial.renderQueue);
        mats.Add(root.particleSystem.renderer.sharedMaterial);
      }

      if (root.renderer != null
          && mats != null
          && !mats.Contains(root.renderer.sharedMaterial))
      {
        UnityEngine.Debug.Log(root.renderer.sharedMaterial.name + ":" + root.renderer.sharedMaterial.renderQueue);
        mats.Add(root.renderer.sharedMaterial);
      }


      for (int i = 0; i < root.childCount; i++)
      {
        DisplayMaterialRendererQueue(root.GetChild(i), mats);
      }
    }

    /// <summary>
    /// Adds count to the current queue of each distinct material: a material at 3000 with count 2
    /// ends at 3002, not 3004, even when two renderers share it, because the set skips it the
    /// second time.
    /// </summary>
    private static void PromoteMaterialRendererQueue(UnityEngine.Transform root, int count, HashSet<UnityEngine.Material> mats)
    {
      //check particle
      if (root != null
                 && root.particleSystem != null
                 && root.particleSystem.renderer != null
                 && !mats.Contains(root.particleSystem.renderer.sharedMaterial))
      {
        root.particleSystem.renderer.sharedMaterial.renderQueue = root.particleSystem.renderer.sharedMaterial.renderQueue + count;
        mats.Add(root.particleSystem.renderer.sharedMaterial);
      }

      if (root.renderer != null
          && mats != null
          && !mats.Contains(root.renderer.sharedMaterial))
      {
        root.renderer.sharedMaterial.renderQueue = root.renderer.sharedMaterial.renderQueue + count;
        mats.Add(root.renderer.sharedMaterial);
      }


      for (int i = 0; i < root.childCount; i++)
      {
        PromoteMaterialRendererQueue(root.GetChild(i), count, mats);
      }
    }

  }

}
