/*
 * Registers the scenes built in code, loads the menu, then handles each input line by splitting it
 * into a command word and at most one argument. "Type.Method" invokes a public method on the first
 * active object that carries that script, with the argument converted for each parameter. Any
 * exception from a line is printed and the loop carries on. This includes exceptions thrown inside
 * the game's own method.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the host's part. Loads "menu", then follows each line of standard input:
/// "Type.Method [arg]" presses a button, "run N" runs N frames, "show" prints the scene.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Makes int.Parse and number printing use the invariant culture, so floats print with a
        // dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Application.LoadLevel("menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Splitting at the first space only keeps the rest of the line as one argument, so
                // an object name such as "Night 2" stays whole.
                Follow(line.Trim().Split(' ', 2));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
    }

    static void Follow(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : null;
        string[] call = words[0].Split('.');
        if (words[0] == "run")
        {
            // A bare "run" passes null to int.Parse, which throws and is reported as an error
            // line; zero or a negative count runs no frames.
            for (int n = int.Parse(arg); n > 0; n--)
                Application.RunFrame();
        }
        else if (words[0] == "show")
        {
            foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject), true))
                Console.WriteLine(go.name + (go.activeSelf ? " on " : " off ") + go.transform.position
                    + string.Concat(go.GetComponents<Component>().Select(Describe)));
        }
        else if (call.Length == 2)
        {
            // Assembly.GetType wants the full type name, so a script in a namespace must be typed
            // with its namespace.
            Type type = typeof(ControlCam).Assembly.GetType(call[0]) ?? throw new Exception("no script " + call[0]);
            Object target = Object.FindObjectOfType(type) ?? throw new Exception("no " + call[0] + " in the scene");
            MethodInfo method = type.GetMethod(call[1]) ?? throw new Exception("no method " + call[1]);
            // Every parameter receives the same single argument, and a method without parameters
            // ignores it.
            object[] args = method.GetParameters().Select(p => Arg(p.ParameterType, arg)).ToArray();
            // DoNotWrapExceptions lets the game's own exception message reach the error line
            // rather than a TargetInvocationException.
            method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        else
        {
            throw new Exception("not a command");
        }
    }

    // A component takes the object of that name, an int a number, anything else the text.
    static object Arg(Type type, string arg)
    {
        if (typeof(Component).IsAssignableFrom(type))
            return (GameObject.Find(arg) ?? throw new Exception("no object " + arg)).GetComponent(type);
        if (type == typeof(int))
            return int.Parse(arg);
        return arg;
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            case Text text:
                return " | text \"" + text.text + "\"" + (text.enabled ? "" : " (off)");
            case Image image:
                return " | sprite " + image.sprite?.name + " fill " + image.fillAmount;
            case RectTransform rect:
                return " | anchored " + rect.anchoredPosition;
            case Animation animation:
                return " | played " + animation.lastPlayed;
            case MonoBehaviour script:
                return " | " + c.GetType().Name + ":" + Fields(script, "");
        }
        return "";
    }

    // Public fields of simple types, and those of nested structs such as PlayerData.
    static string Fields(object o, string prefix)
    {
        string s = "";
        foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // A nested struct field is printed with a dotted prefix, such as p.L=value, while
            // arrays and other reference fields are skipped.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                s += " " + prefix + f.Name + "=" + f.GetValue(o);
            else if (t.IsNested && t.IsValueType)
                s += Fields(f.GetValue(o), prefix + f.Name + ".");
        }
        return s;
    }
}
