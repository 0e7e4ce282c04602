using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using static PlaySet;

/// <summary>
/// The gimmick, enemy and UI objects that a world or MainScene would hold, on top of PlaySet.
/// </summary>
public static class GimicSet
{
    public static T Add<T>(Transform parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    /// <summary>A gimmick on a circle (e.g. On&lt;GimicCanon&gt;(Circle(...))).</summary>
    public static T On<T>(Component circle) where T : Component => circle.gameObject.AddComponent<T>();

    /// <summary>A trail (PlayerTrajectory with its line) under parent, as the prefabs hold.</summary>
    public static PlayerTrajectory Trail(Transform parent)
    {
        var go = Child(parent, "Trail");
        go.AddComponent<VectorObject2D>();
        return go.AddComponent<PlayerTrajectory>().Set("dummy", Child(go.transform, "Dummy").GetComponent<RectTransform>());
    }

    /// <summary>An enemy of type T on a new child, layer Enemy, with its collider.</summary>
    public static T Enemy<T>(Transform parent, string name) where T : Component
    {
        var go = Child(parent, name);
        go.layer = LayerMask.NameToLayer("Enemy");
        go.AddComponent<CircleCollider2D>();
        return go.AddComponent<T>();
    }
}
