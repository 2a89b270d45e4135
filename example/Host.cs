/*
 * Acts as the engine's host for the scripts. Build makes one root object per script, gives each
 * script a child for every UI field, wires the fields the scripts share, and only then runs Start.
 * Do handles one typed line: it types into a child's input, dropdown or toggle, or calls a public
 * method by reflection, then flushes pending Start calls as a frame would. Find and Label map
 * EnemyN to SpeedList's monster list and back, so any name Show prints can be typed again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the scene the scripts expect, runs their lifecycle and turns typed
/// lines into typing and clicks.
/// </summary>
public static class Host
{
    /// <summary>
    /// Holds only the objects Host made itself. Build destroys them on a restart and Show walks
    /// them, so objects the scripts create appear only when they hang under one of these.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();
    static readonly Type[] uiTypes = { typeof(TMP_Text), typeof(TMP_InputField), typeof(TMP_Dropdown), typeof(Toggle), typeof(Image) };
    /// <summary>
    /// Kept in a field because the picture starts hidden and Show skips inactive objects, yet every
    /// show still reports its state.
    /// </summary>
    static GameObject picture;

    /// <summary>Builds the scene anew (a restart) and runs the pending Start calls.</summary>
    public static void Build()
    {
        // Destroy takes each old root out of the engine's root list, so FindObjectOfType and Show
        // never meet two copies of a script.
        foreach (var root in roots) UnityEngine.Object.Destroy(root);
        roots.Clear();

        // Make runs Awake and OnEnable inside AddComponent, before Fill and Set give the script
        // its fields; Start waits until RunPendingStarts at the end.
        Make<AddNewEnemy>("AddNewEnemy");
        var battleSetUp = Make<BattleSetUp>("BattleSetUp");
        var speedList = Make<SpeedList>("SpeedList");
        Make<OptionsPanel>("OptionsPanel");
        var buttons = Make<Buttons>("Buttons");
        Make<HurtHeal>("Heal");
        Set(Make<HurtHeal>("Hurt"), "heal", false);
        Make<ShowStats>("EnemyStatBlock");
        var players = new List<GameObject>();
        for (int i = 1; i <= 5; i++)
        {
            var player = Make<InitCheck>("Player" + i);
            Set(player, "Name", "Player " + i);
            players.Add(player.gameObject);
        }

        // These are created inactive, so Show lists nothing under them until a script activates
        // them.
        var container = Root("EnemyContainer", false);
        var inBattlePage = Root("InBattlePage", false);
        // The prefab waits under a hidden holder, as a template that only its copies bring to life.
        var prefab = Child(Root("Prefabs", false), "EnemyButton");
        // Prefabs is inactive, so FindObjectOfType and Show never see these template components,
        // only the copies made from them.
        Fill(prefab.AddComponent<SetEnemy>());
        Fill(prefab.AddComponent<InitCheck>());
        Set(battleSetUp, "EnemyButtonPrefab", prefab);

        Set(speedList, "PC", players);
        Set(speedList, "EnemyContainer", container);
        Set(speedList, "StartBattlePage", new List<GameObject> { battleSetUp.gameObject });
        Set(speedList, "InBattlePage", inBattlePage);

        picture = Child(buttons.gameObject, "Picture");
        Child(picture, "Image").AddComponent<Image>();
        picture.SetActive(false);
        Set(buttons, "Picture", picture);

        // Every Start runs here, after all the wiring above, so a Start may read other scripts'
        // fields.
        MonoBehaviour.RunPendingStarts();
    }

    /// <summary>
    /// Carries out one typed line: "Object.Field value" types into a field, "Object.Method [arg]"
    /// clicks a button, "show" lists what the screen shows. Gives what is to be written out.
    /// </summary>
    public static string Do(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return "";
        if (line == "show") return Show();
        try
        {
            // For example, "Enemy2.Initiative 12" gives Enemy2, Initiative and 12, while
            // "Buttons.RollDice" has no third group. The value follows a single space, so
            // "AddNewEnemy.AC" alone types an empty text.
            var match = Regex.Match(line, @"^(\w+)\.(\w+)(?: (.*))?$");
            if (!match.Success) throw new ArgumentException("Type Object.Field value, Object.Method [arg] or show");
            var target = Find(match.Groups[1].Value) ?? throw new ArgumentException("No object " + match.Groups[1].Value);
            string member = match.Groups[2].Value;
            string arg = match.Groups[3].Success ? match.Groups[3].Value : null;

            // Only direct children are searched, and an input field is tried before a dropdown or
            // a toggle. A child with none of these, or no such child, falls through to Click. A
            // dropdown or toggle given no value throws in Parse, and the catch reports it.
            var field = Children(target).FirstOrDefault(c => c.name == member);
            if (field?.GetComponent<TMP_InputField>() is TMP_InputField input) input.text = arg ?? "";
            else if (field?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = int.Parse(arg);
            else if (field?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(arg);
            else Click(target, member, arg);
            return "";
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps whatever a script throws, so the inner exception's type and
            // message are printed instead.
            e = e is TargetInvocationException t ? t.InnerException : e;
            return e.GetType().Name + ": " + e.Message;
        }
        finally
        {
            // This runs even after a failure, so copies made by a click get their Start before the
            // next line, as at a frame boundary.
            MonoBehaviour.RunPendingStarts();
        }
    }

    static void Click(GameObject target, string method, string arg)
    {
        int count = arg == null ? 0 : 1;
        foreach (var component in target.GetComponents<MonoBehaviour>())
        {
            // GetMethods lists only public methods, inherited ones included; the first component
            // in attach order with a name and arity match wins.
            var m = component.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            // Convert.ChangeType turns the typed text into the parameter's type, so
            // "BattleSetUp.OnClick true" passes the bool true.
            m.Invoke(component, count == 0 ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) });
            return;
        }
        throw new ArgumentException("No field or button " + target.name + "." + method);
    }

    /// <summary>EnemyN is the Nth monster of the encounter, in SpeedList's order; else an object of the scene.</summary>
    static GameObject Find(string name)
    {
        var enemies = UnityEngine.Object.FindObjectOfType<SpeedList>().SetEnemies;
        var enemy = Regex.Match(name, @"^Enemy(\d+)$");
        if (enemy.Success)
        {
            int n = int.Parse(enemy.Groups[1].Value);
            // Enemy1 is index 0; Enemy0 or a number past the list gives null, which Do reports as
            // no object.
            return n >= 1 && n <= enemies.Count ? enemies[n - 1] : null;
        }
        return roots.FirstOrDefault(r => r.name == name);
    }

    static string Label(GameObject go)
    {
        // This is the inverse of Find, so a monster's fields print as EnemyN.Field whatever its
        // object is named.
        int i = UnityEngine.Object.FindObjectOfType<SpeedList>().SetEnemies.IndexOf(go);
        return i >= 0 ? "Enemy" + (i + 1) : go.name;
    }

    static string Show()
    {
        var screen = new StringBuilder();
        foreach (var root in roots) Show(root, screen);
        screen.Append("Buttons.Picture: " + (picture.activeSelf ? "shown" : "hidden"));
        return screen.ToString();
    }

    static void Show(GameObject go, StringBuilder screen)
    {
        if (!go.activeSelf) return;
        string value = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<TMP_InputField>()?.text;
        if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown d)
            value = string.Format("{0} {1} [{2}]", d.value, d.value < d.options.Count ? d.options[d.value] : "", string.Join(", ", d.options));
        if (go.GetComponent<Toggle>() is Toggle t) value = t.isOn.ToString();
        if (go.GetComponent<Image>() is Image i) value = i.color + (i.sprite == null ? "" : " " + i.sprite.name);
        if (value != null)
            screen.AppendLine(Label(go.transform.parent.gameObject) + "." + go.name + ": " + value.Replace("\n", "\\n"));
        foreach (var child in Children(go)) Show(child, screen);
    }

    static IEnumerable<GameObject> Children(GameObject go) => go.transform.Cast<Transform>().Select(t => t.gameObject);

    static GameObject Root(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        roots.Add(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    static T Make<T>(string name) where T : MonoBehaviour => Fill(Root(name).AddComponent<T>());

    /// <summary>Each text, input field, dropdown, toggle or image field gets one, on a child named after the field.</summary>
    static T Fill<T>(T component) where T : MonoBehaviour
    {
        // Only fields whose declared type is exactly one of uiTypes are filled, so a subclass or a
        // list of them is skipped. Each child is named after its field, which is how Do finds it.
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (uiTypes.Contains(f.FieldType))
                f.SetValue(component, Child(component.gameObject, f.Name).AddComponent(f.FieldType));
        return component;
    }

    /// <summary>
    /// This reaches private fields too. A misspelt name makes GetField give null, and Build then
    /// throws.
    /// </summary>
    static void Set(MonoBehaviour component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
}
