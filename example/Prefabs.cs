/*
 * Maps each resource path to a factory that builds that prefab's object tree when it is loaded.
 * Each factory makes the children with the Build helpers first and adds the script component last,
 * so the script's setter can point at the children and bodies just made. Several paths share one
 * factory with different arguments: Piece, Effect, BirdFly and Bom.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The prefabs the scripts load by path, made as the prefab files would be, with blank art.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        // The keys must match what the scripts load; GamePlayManager loads "Prefabs/" plus each
        // mission object's name.
        Resources.Register("Arrow/Arrow", Arrow);
        // The foreach variable is fresh on each pass, so each lambda builds the effect of its own
        // name.
        foreach (var name in new[] { "EffectWood", "EffectStone", "EffectRotNuoc" })
            Resources.Register("Prefabs/" + name, () => Effect(name));
        Resources.Register("Prefabs/BirdFly0", () => BirdFly(Item.Type.BirdFly0, Bonus.Type.HeadBirdFly0, false));
        Resources.Register("Prefabs/BirdFly1", () => BirdFly(Item.Type.BirdFly1, Bonus.Type.HeadBirdFly1, true));
        Resources.Register("Prefabs/Hostage", Hostage);
        // Piece takes the coins in the bonus, the tag, the collider's width and height, and
        // whether it is a trigger. Among the inline calls, only Duck has a solid collider.
        Resources.Register("Prefabs/Star", () => Piece("Star", Item.Type.Star, Bonus.Type.Star, 5, "Star", 0.5f, 0.5f, true));
        Resources.Register("Prefabs/HopGo", HopGo);
        Resources.Register("Prefabs/HopDa", HopDa);
        Resources.Register("Prefabs/Bird0", () => Piece("Bird0", Item.Type.Bird0, Bonus.Type.Bird0, 5, "Bird", 0.6f, 0.5f, true));
        Resources.Register("Prefabs/Bird1", () => Piece("Bird1", Item.Type.Bird1, Bonus.Type.Bird1, 5, "Bird", 0.6f, 0.5f, true));
        Resources.Register("Prefabs/Bird2", () => Piece("Bird2", Item.Type.Bird2, Bonus.Type.Bird2, 5, "Bird", 0.6f, 0.5f, true));
        Resources.Register("Prefabs/Duck", () => Piece("Duck", Item.Type.Duck, Bonus.Type.Duck, 5, "Duck", 0.6f, 0.5f, false));
        Resources.Register("Prefabs/Fish0", () => Piece("Fish0", Item.Type.Fish0, Bonus.Type.Fish0, 5, "Fish", 0.6f, 0.4f, true));
        Resources.Register("Prefabs/Shark", Shark);
        Resources.Register("Prefabs/Wave", Wave);
        Resources.Register("Prefabs/Bom", () => Bom(false));
        Resources.Register("Prefabs/HoldBlack", () => { var go = Obj("HoldBlack"); go.Look(); go.Box(0.6f, 0.6f); go.Add<HoldBlack>(); return go; });
        Resources.Register("Prefabs/DinhHuong", DinhHuong);
        Resources.Register("Prefabs/Wood", () => { var go = Obj("Wood", tag: "Wood"); go.Look(); go.Box(2f, 0.3f); return go; });
        Resources.Register("Prefabs/DiChuyenQuaVeLenXuong", Platform);
    }

    static GameObject Arrow()
    {
        var go = Obj("Arrow", tag: "Arrow");
        go.Look();
        go.Box(0.3f, 0.3f);
        var body = go.Body();
        // Eight inactive children, bow0 to bow7, each with its own sprite, sit under the arrow.
        // The body made above becomes the Arrow's rig.
        for (int i = 0; i < 8; i++) Obj("bow" + i, go.transform, active: false).Look("arrowBow" + i);
        go.Add<Arrow>(a => { a.rig = body; a.sprArrow = Art("arrowStuck"); });
        return go;
    }

    static GameObject Effect(string name)
    {
        var go = Obj(name);
        var effs = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            var piece = Obj("piece" + i, go.transform);
            piece.Look();
            effs.Add(piece);
        }
        // The three children, piece0 to piece2, become effs. sprs holds two sprites named after
        // the effect, for example EffectWood0 and EffectWood1.
        go.Add<Effect>(e => { e.effs = effs; e.sprs = Arts(name, 2); });
        return go;
    }

    static GameObject Piece(string name, Item.Type type, Bonus.Type bonus, int coins, string tag, float w, float h, bool trigger)
    {
        var go = Obj(name, tag: tag);
        go.Look();
        go.Box(w, h, trigger);
        go.Add<Animator>();
        go.Add<Item>(i => { i.type = type; i.bonus = new Bonus(bonus, coins); });
        return go;
    }

    /// <summary>A flying bird; its first child is the Head. BirdFly1 carries a bomb.</summary>
    static GameObject BirdFly(Item.Type type, Bonus.Type head, bool bomb)
    {
        // The bird's own bonus is BirdFly0 for the BirdFly0 type and BirdFly1 otherwise, and is
        // worth 10. Its Head is worth 20.
        var go = Piece(type.ToString(), type, type == Item.Type.BirdFly0 ? Bonus.Type.BirdFly0 : Bonus.Type.BirdFly1, 10, "Bird", 0.8f, 0.5f, true);
        // Head is made before any bomb, so it is child 0 and the bomb, if there is one, is child
        // 1.
        var h = Obj("Head", go.transform, 0.5f, 0.1f);
        h.Box(0.3f, 0.3f);
        h.Add<Head>(x => x.bonus = new Bonus(head, 20));
        // The carried bomb is made at y -0.5 and parented without keeping its world position, so
        // it sits 0.5 below the bird's origin.
        if (bomb) Bom(true).transform.SetParent(go.transform, false);
        return go;
    }

    /// <summary>The root is the top of the rope; the hostage hangs from its last segment.</summary>
    static GameObject Hostage()
    {
        var go = Obj("Hostage");
        // viTriTreoLen is made first as child 0, so the four rope segments become children 1 to 4,
        // which the GetChild(i + 1) loop collects.
        var top = Obj("viTriTreoLen", go.transform);
        var last = Rope(go.transform, 4, "Rope");
        var ropes = new List<GameObject>();
        for (int i = 0; i < 4; i++) ropes.Add(go.transform.GetChild(i + 1).gameObject);
        // With top 0 the segments span 0 to -1.6, and rope3 is centred at -1.4. Man hangs below it
        // at -2.1, hinged to that last body.
        var man = Obj("Man", go.transform, 0, -2.1f);
        man.Body();
        man.Add<HingeJoint2D>(j => j.connectedBody = last);
        var body = Obj("body", man.transform, tag: "Hostage");
        body.Box(0.6f, 1f, false);
        var head = Obj("head", man.transform, 0, 0.6f).Look("headLive");
        var hp = Obj("hp", man.transform, 0, 0.9f);
        var slider = Obj("slider", hp.transform);
        slider.Look("hpBar");
        var ghost = Obj("ghost", man.transform, active: false);
        ghost.Look();
        var hostage = man.Add<Hostage>(x =>
        {
            x.head = head; x.sliderLive = slider; x.ghost = ghost; x.sprHeadDie = Art("headDie");
            x.bonus = new Bonus(global::Bonus.Type.Hostage, 10);
        });
        go.Add<Rope>(r => { r.ropes = ropes.ToArray(); r.hostage = hostage; r.viTriTreoLen = top.transform; });
        return go;
    }

    static GameObject HopGo()
    {
        var go = Piece("HopGo", Item.Type.HopGo, Bonus.Type.HopGo, 2, "HopGo", 0.8f, 0.8f, false);
        go.Body(0);
        return go;
    }

    /// <summary>A stone whose four sides tell it which way to bounce an arrow.</summary>
    static GameObject HopDa()
    {
        var go = Piece("HopDa", Item.Type.HopDa, Bonus.Type.HopDa, 1, "Untagged", 1f, 1f, false);
        // Each side covers its own face only, and its direction runs along it, so that HopDa's turn
        // mirrors the arrow off that side.
        var sides = new[] { ("left", -0.6f, 0f, 0.3f, 1f, 0f, 1f), ("right", 0.6f, 0f, 0.3f, 1f, 0f, -1f), ("top", 0f, 0.6f, 1f, 0.3f, 1f, 0f), ("bottom", 0f, -0.6f, 1f, 0.3f, -1f, 0f) };
        // Worked case: the left side sits at x -0.6 with width 0.3, so it spans -0.75 to -0.45,
        // across the stone's own edge at -0.5. Its direction is 0, 1.
        foreach (var (name, x, y, w, h, hx, hy) in sides)
        {
            var side = Obj(name, go.transform, x, y);
            side.Box(w, h);
            side.Add<CheckDirectionHopDa>(c => c.huong = new Vector2(hx, hy));
        }
        return go;
    }

    static GameObject Shark()
    {
        var go = Obj("Shark");
        go.Look();
        go.Box(1.5f, 0.6f);
        // The body is kinematic with no gravity. The bubble child sits at 0.8, 0.3, and the shark
        // is worth 10.
        go.Body(0, true);
        go.Add<Animator>();
        Obj("bubble", go.transform, 0.8f, 0.3f).Look();
        go.Add<Shark>(s => s.bonus = new Bonus(Bonus.Type.Shark, 10));
        return go;
    }

    static GameObject Wave()
    {
        var go = Obj("Wave");
        go.Look();
        go.Box(12f, 1f);
        go.Body(0, true);
        go.Add<Wave>(w => { w.speed = 1f; w.allowCheckTrigger = true; });
        return go;
    }

    /// <summary>Hangs by three segments tagged RopeBom, or, carried by a bird, is held by it.</summary>
    static GameObject Bom(bool carried)
    {
        // When carried, the bomb is placed 0.5 below its carrier and is kinematic until Bom.Rot
        // makes it dynamic. When hanging, it is dynamic with gravity 1.
        var go = Obj("Bom", tag: "Bom", y: carried ? -0.5f : 0);
        go.Look();
        go.Box(0.5f, 0.5f, false);
        go.Body(1, carried);
        if (!carried)
        {
            var rope = Obj("rope", go.transform);
            // The three segments start at 1.4, so their centres are 1.2, 0.8 and 0.4, and the
            // lowest reaches down to 0.2, into the top of the bomb's 0.5 box. The bomb hinges to
            // that segment.
            var last = Rope(rope.transform, 3, "RopeBom", 1.4f);
            go.Add<HingeJoint2D>(j => j.connectedBody = last);
        }
        go.Add<Bom>();
        return go;
    }

    static GameObject DinhHuong()
    {
        var go = Obj("DinhHuong");
        go.Look();
        go.Box(0.6f, 0.6f);
        // The huong child, one unit along local x, becomes DinhHuong's huong.
        var huong = Obj("huong", go.transform, 1, 0);
        go.Add<DinhHuong>(d => { d.xoayKhiTrungTen = true; d.huong = huong.transform; });
        return go;
    }

    /// <summary>Moves between its two points and carries the hostage that it touches.</summary>
    static GameObject Platform()
    {
        var go = Obj("DiChuyenQuaVeLenXuong");
        go.Look();
        go.Box(2f, 0.3f, false);
        go.Body(0, true);
        // point1 and point2 are children placed 1.5 to either side of the platform's origin, and
        // are handed to the script as trans1 and trans2.
        var p1 = Obj("point1", go.transform, -1.5f, 0);
        var p2 = Obj("point2", go.transform, 1.5f, 0);
        go.Add<DiChuyenQuaVeLenXuong>(d => { d.trans1 = p1.transform; d.trans2 = p2.transform; });
        return go;
    }
}
