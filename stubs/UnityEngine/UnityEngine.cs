// A plain stand-in for the Unity engine: only what the game's scripts call, no renderer, and a frame
// loop that the host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2 {
    public float x, y;
    public Vector2 ( float x, float y ) { this.x = x; this.y = y; }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3 ( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
}

/// <summary>
/// Keeps the Euler angles as given, so Euler(0, 0, -270) reports -270 in this stub; Unity reports
/// angles from 0 to 360, here 90.
/// </summary>
public struct Quaternion {
    public static Quaternion identity;
    public Vector3 eulerAngles;
    public static Quaternion Euler ( float x, float y, float z ) { return new Quaternion { eulerAngles = new Vector3 (x, y, z) }; }
}

public static class Mathf {
    public static float Lerp ( float a, float b, float t ) { return a + ( b - a ) * Math.Clamp (t, 0, 1); }
}

public static class Debug {
    public static void Log ( object message ) { Console.WriteLine (message); }
}

public static class Time {
    /// <summary>
    /// A field that RunFrame raises by 0.02 per frame in this stub; in Unity it is read-only and
    /// follows the real clock.
    /// </summary>
    public static float time;
}

public class Object {
    public virtual string name { get; set; }

    /// <summary>
    /// The clone keeps the original's name and copies no children; Unity adds a (Clone) suffix to
    /// the name and copies the hierarchy.
    /// </summary>
    public static Transform Instantiate ( Transform original, Vector3 position, Quaternion rotation, Transform parent = null ) {
        GameObject clone = new GameObject (original.name);
        clone.components = original.gameObject.components.Select (component => (Component) component.MemberwiseClone ()).ToList ();
        clone.components.ForEach (component => component.gameObject = clone);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        clone.transform.parent = parent;
        return clone.transform;
    }
}

public class GameObject : Object {
    // An object that the host takes out of the scene serves as a prefab.
    public static List<GameObject> scene = new List<GameObject> ();
    internal List<Component> components = new List<Component> ();

    public GameObject ( string name, params Type[] components ) {
        this.name = name;
        foreach ( Type type in components.Prepend (typeof (Transform)) ) {
            Component component = (Component) Activator.CreateInstance (type);
            component.gameObject = this;
            this.components.Add (component);
        }
        scene.Add (this);
    }

    public Transform transform { get { return (Transform) components[0]; } }
    public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
    public static GameObject Find ( string path ) { return scene.FirstOrDefault (o => o.transform.Path () == path); }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get { return gameObject.transform; } }
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
}

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation;
    public Quaternion localRotation;
    public Transform parent;
    internal string Path () { return parent == null ? name : parent.Path () + "/" + name; }
}

/// <summary>
/// Here any two colliders closer than their summed radii count as a trigger contact; Unity needs
/// isTrigger and a Rigidbody2D.
/// </summary>
public class Collider2D : Component {
    public float radius = 0.25f;
}

public class MonoBehaviour : Component {
    public void StartCoroutine ( IEnumerator routine ) {
        Application.Resume (new Coroutine { routine = routine });
    }

    internal object Call ( string methodName, params object[] args ) {
        MethodInfo method = GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method?.Invoke (this, args);
    }
}

public class Coroutine {
    internal IEnumerator routine;
    internal object wait;
}

public class WaitForEndOfFrame { }

public class WaitForSeconds {
    internal float until;
    public WaitForSeconds ( float seconds ) { until = Time.time + seconds; }
}

public class ResourceRequest {
    public Object asset;
}

public class TextAsset : Object {
    public string text;
}

public class Sprite : Object { }

public static class Resources {
    private static string FileOf ( string path ) {
        return Directory.GetFiles (Path.Combine (AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault ();
    }

    public static T Load<T> ( string path ) where T : Object, new () {
        return FileOf (path) == null ? null : new T { name = path };
    }

    public static ResourceRequest LoadAsync<T> ( string path ) {
        return new ResourceRequest { asset = new TextAsset { text = File.ReadAllText (FileOf (path)) } };
    }
}

public static class Application {
    public static string loadedLevelName;
    // The host builds the scene of that name, since engine scenes are not written.
    public static Action<string> buildScene;
    private static string levelToLoad;
    private static List<Coroutine> coroutines = new List<Coroutine> ();
    private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

    public static void LoadLevel ( string name ) {
        levelToLoad = name;
    }

    /// <summary>
    /// Only Start, OnDestroy and OnTriggerEnter2D are called in this stub; Unity also calls Awake,
    /// Update and others.
    /// </summary>
    public static void RunFrame () {
        List<Collider2D> colliders = GameObject.scene.SelectMany (o => o.components).OfType<Collider2D> ().ToList ();
        foreach ( Collider2D a in colliders ) {
            foreach ( Collider2D b in colliders ) {
                float x = a.transform.position.x - b.transform.position.x, y = a.transform.position.y - b.transform.position.y;
                if ( a == b || Math.Sqrt (x * x + y * y) >= a.radius + b.radius ) {
                    touching.Remove ((a, b));
                } else if ( touching.Add ((a, b)) ) {
                    a.gameObject.components.OfType<MonoBehaviour> ().ToList ().ForEach (behaviour => behaviour.Call ("OnTriggerEnter2D", b));
                }
            }
        }

        // Any yield but WaitForSeconds waits one frame.
        foreach ( Coroutine coroutine in coroutines.ToList () ) {
            if ( ! ( coroutine.wait is WaitForSeconds seconds && Time.time < seconds.until ) ) {
                Resume (coroutine);
            }
        }
        Time.time += 0.02f;

        if ( levelToLoad != null ) {
            Behaviours ().ForEach (behaviour => behaviour.Call ("OnDestroy"));
            GameObject.scene.Clear ();
            coroutines.Clear ();
            loadedLevelName = levelToLoad;
            levelToLoad = null;
            buildScene (loadedLevelName);
            foreach ( MonoBehaviour behaviour in Behaviours () ) {
                if ( behaviour.Call ("Start") is IEnumerator routine ) {
                    behaviour.StartCoroutine (routine);
                }
            }
        }
    }

    private static List<MonoBehaviour> Behaviours () {
        return GameObject.scene.SelectMany (o => o.components).OfType<MonoBehaviour> ().ToList ();
    }

    internal static void Resume ( Coroutine coroutine ) {
        coroutines.Remove (coroutine);
        if ( coroutine.routine.MoveNext () ) {
            coroutine.wait = coroutine.routine.Current;
            coroutines.Add (coroutine);
        }
    }
}
