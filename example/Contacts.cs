using System;
using System.Collections.Generic;
using UnityEngine;

// The engine's trigger contacts for the start program: after each frame, every pair of enabled sphere
// and box colliders on active objects, at least one a trigger, of different root objects, whose world
// shapes (spheres and axis-aligned boxes, as Physics.Raycast sees them) overlap, sends OnTriggerEnter to
// each side's GameObject with the other's collider: once when they start to touch, again only after
// they have parted.
public static class Contacts
{
    static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static void Step()
    {
        var colliders = new List<Collider>();
        foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
            if (c.enabled && (c is SphereCollider || c is BoxCollider)) colliders.Add(c);

        var now = new HashSet<(Collider, Collider)>();
        var entered = new List<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider a = colliders[i], b = colliders[j];
                if (!a.isTrigger && !b.isTrigger || Root(a) == Root(b) || !Overlap(a, b)) continue;
                now.Add((a, b));
                if (!touching.Contains((a, b))) entered.Add((a, b));
            }
        touching.Clear();
        touching.UnionWith(now);

        foreach ((Collider a, Collider b) in entered)
        {
            if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter", b);
            if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter", a);
        }
    }

    static Transform Root(Collider c)
    {
        Transform t = c.transform;
        while (t.parent != null) t = t.parent;
        return t;
    }

    static bool Overlap(Collider a, Collider b)
    {
        if (a is SphereCollider sa && b is SphereCollider sb)
        {
            Sphere(sa, out Vector3 ca, out float ra);
            Sphere(sb, out Vector3 cb, out float rb);
            return Vector3.Distance(ca, cb) < ra + rb;
        }
        if (a is BoxCollider ba && b is BoxCollider bb)
        {
            Box(ba, out Vector3 loA, out Vector3 hiA);
            Box(bb, out Vector3 loB, out Vector3 hiB);
            return loA.x < hiB.x && loB.x < hiA.x && loA.y < hiB.y && loB.y < hiA.y && loA.z < hiB.z && loB.z < hiA.z;
        }
        SphereCollider s = a as SphereCollider ?? (SphereCollider)b;
        Sphere(s, out Vector3 centre, out float radius);
        Box((BoxCollider)(s == a ? b : a), out Vector3 lo, out Vector3 hi);
        Vector3 nearest = new Vector3(Math.Clamp(centre.x, lo.x, hi.x), Math.Clamp(centre.y, lo.y, hi.y), Math.Clamp(centre.z, lo.z, hi.z));
        return Vector3.Distance(centre, nearest) < radius;
    }

    static void Sphere(SphereCollider s, out Vector3 centre, out float radius)
    {
        Vector3 scale = s.transform.lossyScale;
        centre = s.transform.TransformPoint(s.center);
        radius = s.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
    }

    static void Box(BoxCollider b, out Vector3 lo, out Vector3 hi)
    {
        Vector3 centre = b.transform.TransformPoint(b.center), size = Vector3.Scale(b.size, b.transform.lossyScale);
        Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
        lo = centre - half;
        hi = centre + half;
    }
}
