/*
 * Creates game objects and their components in single expressions, as a scene or prefab file would
 * describe them. Obj makes a named, tagged, placed object, and Add attaches a component and runs
 * an optional setter on it. The other helpers combine the two into sprites, colliders, bodies, UI
 * elements and a jointed rope. Every sprite is blank and carries only a name.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers that make objects as a scene or prefab file would: named, placed, with blank art.
/// </summary>
public static class Build
{
    /// <summary>
    /// The parent is set with worldPositionStays false before the position, so x and y are local to
    /// the parent. Without a parent they are world coordinates.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The setter runs right after AddComponent, so callers fill in fields within the same
    /// expression.
    /// </summary>
    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Sprite Art(string name) => new Sprite { name = name };

    public static Sprite[] Arts(string name, int count)
    {
        var sprites = new Sprite[count];
        // Arts("bow", 3) gives bow0, bow1 and bow2; a count of 0 gives an empty array.
        for (int i = 0; i < count; i++) sprites[i] = Art(name + i);
        return sprites;
    }

    public static SpriteRenderer Look(this GameObject go, string sprite = null) => go.Add<SpriteRenderer>(r => r.sprite = Art(sprite ?? go.name));

    public static BoxCollider2D Box(this GameObject go, float w, float h, bool trigger = true, float x = 0, float y = 0) =>
        go.Add<BoxCollider2D>(b => { b.size = new Vector2(w, h); b.isTrigger = trigger; b.offset = new Vector2(x, y); });

    public static Rigidbody2D Body(this GameObject go, float gravity = 1, bool kinematic = false) =>
        go.Add<Rigidbody2D>(b => { b.gravityScale = gravity; b.isKinematic = kinematic; });

    public static Text Label(string name, Transform parent, string text = "", bool active = true) =>
        Obj(name, parent, active: active).Add<Text>(t => t.text = text);

    public static Image Picture(string name, Transform parent, string sprite = null, bool active = true) =>
        Obj(name, parent, active: active).Add<Image>(i => i.sprite = Art(sprite ?? name));

    public static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        var go = Obj(name, parent, active: active);
        go.Add<Image>(i => i.sprite = Art(name));
        var b = go.Add<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>Segments rope0.. hanging down from the parent's origin, rope0 by a DistanceJoint2D.</summary>
    public static Rigidbody2D Rope(Transform parent, int count, string tag, float top = 0)
    {
        Rigidbody2D above = null;
        var ropes = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Each segment is 0.4 tall and centred at top - 0.4i - 0.2, so the segments meet end
            // to end. With top 0, rope0 spans 0 to -0.4 and rope1 spans -0.4 to -0.8.
            var seg = Obj("rope" + i, parent, 0, top - 0.4f * i - 0.2f, tag: tag);
            seg.Look("rope");
            seg.Box(0.2f, 0.4f);
            var body = seg.Body();
            // The first segment gets a DistanceJoint2D with no connected body set. Each later
            // segment hinges to the body made on the pass before.
            if (i == 0) seg.Add<DistanceJoint2D>();
            else seg.Add<HingeJoint2D>(j => j.connectedBody = above);
            above = body;
        }
        // This is the lowest segment's body, on which a load is hung; it is null when count is 0.
        return above;
    }
}
