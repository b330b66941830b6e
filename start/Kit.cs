/*
 * Builds scene objects in code and fills component fields by name through reflection, the way a
 * saved scene would. Go and its shorthands make objects, optionally with a RectTransform and a
 * parent; the widget helpers stack Image, Text and Button on top of them. Add and Set take
 * alternating name and value arguments; SetField resolves each name on the type or a base type,
 * and Fit converts the value to the member's type. New and FieldType let callers build values of
 * serialized types they cannot name directly.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Scene-building helpers: objects, widgets, placeholders and inspector values set as the scene file would.
public static class Kit
{
    /// <summary>
    /// NonPublic is included so private serialized fields can be filled as well as public ones.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// ui adds the RectTransform before parenting, so the object is laid out as a UI element from
    /// the start.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        if (ui) go.AddComponent<RectTransform>();
        // false keeps local position, rotation and scale instead of keeping the world placement.
        if (parent != null) go.transform.SetParent(parent, false);
        // Deactivation comes after parenting, so the object starts hidden under its parent.
        if (!active) go.SetActive(false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent, bool active = true) { return Go(name, parent, active, true); }
    public static Transform Tf(string name, Transform parent, bool active = true) { return Ui(name, parent, active).transform; }
    /// <summary>
    /// The cast holds because Ui always creates a RectTransform.
    /// </summary>
    public static RectTransform Rt(string name, Transform parent, bool active = true) { return (RectTransform)Ui(name, parent, active).transform; }

    public static GameObject Prefab(string name, bool ui = false)
    {
        var go = new GameObject(name);
        go.IsPrefab = true;
        if (ui) go.AddComponent<RectTransform>();
        return go;
    }

    public static GameObject Child(GameObject prefab, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(prefab.transform, false);
        return go;
    }

    public static T Add<T>(GameObject go, params object[] kv) where T : Component
    {
        // An existing component is reused, so calling Add twice on one object sets more fields on
        // the same component.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        return Set(c, kv);
    }

    public static T Set<T>(T o, params object[] kv)
    {
        // kv alternates member name and value, such as "showTime", 2f; an odd count makes kv[i +
        // 1] throw IndexOutOfRangeException.
        for (int i = 0; i < kv.Length; i += 2) SetField(o, (string)kv[i], kv[i + 1]);
        return o;
    }

    public static void SetField(object o, string name, object v)
    {
        // DeclaredOnly at each level of the base chain finds private fields declared on base
        // classes, which one lookup on the derived type would miss.
        for (var t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            // A field wins over a property of the same name; a property is used only if it has a
            // setter.
            if (f != null) { f.SetValue(o, Fit(f.FieldType, v)); return; }
            var p = t.GetProperty(name, All | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite) { p.SetValue(o, Fit(p.PropertyType, v)); return; }
        }
        // A misspelled name throws when the scene is built instead of being skipped silently.
        throw new MissingFieldException(o.GetType().Name, name);
    }

    // Builds a serialized plain object of the field's type (nested, private or not) with its values.
    public static object New(Type t, params object[] kv)
    {
        // true allows a non-public parameterless constructor.
        var o = Activator.CreateInstance(t, true);
        return Set(o, kv);
    }

    /// <summary>
    /// Lets callers build a value for a field whose type they only know through that field, as with
    /// Weapons.weaponPrefab.
    /// </summary>
    public static Type FieldType(Type owner, string name)
    {
        for (var t = owner; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, All | BindingFlags.DeclaredOnly);
            if (f != null) return f.FieldType;
        }
        throw new MissingFieldException(owner.Name, name);
    }

    public static Type Elem(Type owner, string name)
    {
        var t = FieldType(owner, name);
        // Returns the element type of an array, or otherwise the first generic argument, as for a
        // List.
        return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
    }

    // Converts arrays, enums and numbers to the field's type (element types may be private or nested).
    public static object Fit(Type want, object v)
    {
        // Null and values that already fit are returned unchanged.
        if (v == null || want.IsInstanceOfType(v)) return v;
        // Example: the object[] that Arr builds from New results becomes a typed array of the
        // field's element type, converting each element in turn.
        if (want.IsArray && v is Array a)
        {
            var r = Array.CreateInstance(want.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Fit(want.GetElementType(), a.GetValue(i)), i);
            return r;
        }
        // An int such as a kind of 0 or 1 becomes the matching enum value.
        if (want.IsEnum) return Enum.ToObject(want, v);
        // Covers numeric widening and narrowing, for example int 10 to float.
        if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(want)) return Convert.ChangeType(v, want);
        // Anything else passes through unchanged, and the later SetValue throws if the types still
        // do not match.
        return v;
    }

    public static T[] Arr<T>(int n, Func<int, T> f)
    {
        var r = new T[n];
        for (int i = 0; i < n; i++) r[i] = f(i);
        return r;
    }

    public static Sprite Sp(string name) { return new Sprite(name); }
    public static AudioClip Ac(string name) { return new AudioClip(name); }

    public static Text Txt(Transform p, string name, string text = "", bool active = true)
    {
        var t = Ui(name, p, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Img(Transform p, string name, string sprite = null, bool active = true)
    {
        var i = Ui(name, p, active).AddComponent<Image>();
        i.sprite = sprite == null ? null : Sp(sprite);
        return i;
    }

    /// <summary>
    /// The container is named name and holds images name0, name1 and so on, with sprites num_0,
    /// num_1 and so on.
    /// </summary>
    public static Image[] Digits(Transform p, string name, int n)
    {
        var tf = Tf(name, p);
        return Arr(n, i => Img(tf, name + i, "num_" + i));
    }

    /// <summary>
    /// The button's image sprite is btn_ plus the object name; the label is a child Text called
    /// Label.
    /// </summary>
    public static Button Btn(Transform p, string name, UnityAction onClick = null, string label = null, bool active = true)
    {
        var go = Ui(name, p, active);
        go.AddComponent<Image>().sprite = Sp("btn_" + name);
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Txt(go.transform, "Label", label);
        return b;
    }

    /// <summary>
    /// Adds a listener next to any already present, so a button built with a handler and wired
    /// again runs both.
    /// </summary>
    public static Button Wire(Button b, UnityAction onClick) { b.onClick.AddListener(onClick); return b; }
}
