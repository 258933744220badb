using UnityEngine;

/// <summary>
/// Tweens the rim colour (_RimColor) of the renderer's material on the same object.
/// </summary>
public class TweenRimColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float value)
    {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null && renderer.material != null)
        {
            renderer.material.SetColor("_RimColor", Color.Lerp(from, to, value));
        }
    }
}
