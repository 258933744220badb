// Stand-in for NGUI: UIPanel's world-to-local matrix, apart as it needs the engine's Matrix4x4.
using UnityEngine;

public partial class UIPanel
{
    /// <summary>
    /// Maps a world position into the panel's own space.
    /// </summary>
    public Matrix4x4 worldToLocal
    {
        get { return transform.worldToLocalMatrix; }
    }
}
