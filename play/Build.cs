// Helpers that the two scene builders share: objects placed under a parent, particle prefabs and
// placeholder sprites.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Build
{
    /// <summary>A new object at (x, y) local to its parent.</summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    public static T With<T>(this GameObject go) where T : Component => go.AddComponent<T>();

    public static GameObject Inactive(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static Text Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        var label = Obj(name, parent, x, y).With<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A prefab of a particle effect that plays from the moment it is made.</summary>
    public static GameObject Particles(string name)
    {
        var go = Engine.Prefab(Obj(name));
        go.With<ParticleSystem>().Play();
        return go;
    }

    public static Sprite[] Sprites(string prefix, int count, float width = 1, float height = 1) =>
        Enumerable.Range(0, count).Select(i => new Sprite(prefix + i, width, height)).ToArray();

    public static Animation Clips(this GameObject go, params string[] clips)
    {
        var animation = go.With<Animation>();
        foreach (string clip in clips)
        {
            animation.AddClip(clip);
        }
        return animation;
    }
}
