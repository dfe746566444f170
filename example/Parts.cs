/*
 * Factory helpers the scene builders call to create and set up a GameObject in one expression. Obj
 * and Ui make bare objects under a parent. UiImage, UiText and UiButton each call Ui and add one
 * more component. Audio builds an AudioManager whose sound slots are filled with child
 * AudioSources. Every helper returns what it created, so callers can store the result straight
 * into a manager's field.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The pieces the scene builders share: plain objects, placeholder prefabs, colliders, UI elements and
// the AudioManager with its placeholder sources.
public static class Parts
{
    // A scene object under parent (world position when given), tagged, possibly hidden.
    public static GameObject Obj(string name, Transform parent, Vector3? position = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // The position is set after parenting, through transform.position, so it is a world
        // position whatever the parent is.
        if (position.HasValue) go.transform.position = position.Value;
        if (tag != null) go.tag = tag;
        // Deactivation comes last, after name, parent and tag are already applied.
        if (!active) go.SetActive(false);
        return go;
    }

    // A placeholder prefab (art, marker, effect); with a lifetime it removes itself.
    public static GameObject Prefab(string name, float lifetime = 0f)
    {
        // Engine.Prefab makes an object kept outside the scene. A lifetime of zero or less adds no
        // DestroyOverTime, so the object stays.
        GameObject go = Engine.Prefab(name);
        if (lifetime > 0f) go.AddComponent<DestroyOverTime>().destroyTime = lifetime;
        return go;
    }

    public static SphereCollider Sphere(GameObject go, Vector3 center, float radius, bool trigger)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.center = center;
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        return sphere;
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // A UI object (RectTransform) under parent, at screen-space (x, y) from the centre when given.
    public static GameObject Ui(string name, Transform parent, float? x = null, float? y = null, bool active = true)
    {
        // Passing RectTransform to the constructor gives the object a RectTransform in place of a
        // plain Transform, which the UI components added later need.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        // Only x is tested. When x is given, y must be given too, because y.Value on an empty y
        // throws InvalidOperationException. The z coordinate is always 0.
        if (x.HasValue) go.transform.position = new Vector3(x.Value, y.Value, 0f);
        if (!active) go.SetActive(false);
        return go;
    }

    public static Image UiImage(string name, Transform parent, float? x = null, float? y = null, bool active = true, Color? color = null)
    {
        // The Image is added after Ui has already applied active, so an element that starts hidden
        // gets its Image while inactive.
        Image image = Ui(name, parent, x, y, active).AddComponent<Image>();
        if (color.HasValue) image.color = color.Value;
        return image;
    }

    public static Text UiText(string name, Transform parent, string text = "", float? x = null, float? y = null, bool active = true)
    {
        Text t = Ui(name, parent, x, y, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Without coordinates the button stays where Ui leaves it: under its parent, with no position
    /// set.
    /// </summary>
    public static Button UiButton(string name, Transform parent, params UnityAction[] onClick) => UiButton(name, parent, null, null, onClick);

    public static Button UiButton(string name, Transform parent, float? x, float? y, params UnityAction[] onClick)
    {
        GameObject go = Ui(name, parent, x, y);
        // Every button carries an Image. TitleScene reads it back with GetComponent<Image> for the
        // stage buttons.
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // Listeners are added in argument order. Passing no actions gives a button that does
        // nothing.
        foreach (UnityAction action in onClick) button.onClick.AddListener(action);
        return button;
    }

    static AudioSource Source(string name, Transform parent) => Obj(name, parent).AddComponent<AudioSource>();

    public static AudioManager Audio()
    {
        // The manager object has no parent. Each source below is its own child object, named for
        // the slot it fills.
        var audio = Obj("AudioManager", null).AddComponent<AudioManager>();
        Transform t = audio.transform;
        // There are exactly three background tracks, at indices 0 to 2 and named 1 to 3.
        audio.backgroundMusic = new AudioSource[3];
        for (int i = 0; i < 3; i++)
        {
            audio.backgroundMusic[i] = Source("Background Music " + (i + 1), t);
            audio.backgroundMusic[i].enabled = false; // Start enables one at random
        }
        audio.basicAtkMusic = Source("Basic Attack Sound", t);
        audio.coinkMusic = Source("Coin Sound", t);
        audio.hitMusic = Source("Hit Sound", t);
        audio.skill1Sound = Source("Skill 1 Sound", t);
        audio.skill2Sound = Source("Skill 2 Sound", t);
        audio.gameoverSound = Source("Game Over Sound", t);
        audio.victorySound = Source("Victory Sound", t);
        audio.dashSound = Source("Dash Sound", t);
        audio.BtnClickSound = Source("Button Click Sound", t);
        audio.enemyAttackSound = Source("Enemy Attack Sound", t);
        audio.explosionSound = Source("Explosion Sound", t);
        audio.loopingEnemyAttackSound = Source("Looping Enemy Attack Sound", t);
        audio.successBtnClickSound = Source("Success Click Sound", t);
        audio.failBtnClickSound = Source("Fail Click Sound", t);
        return audio;
    }
}
