// The stand-in's host API (not Unity API; src never calls it): what the Unity player does around the scripts.
// The host builds the scene between BeginSceneLoad/EndSceneLoad, runs frames with Step, feeds input and taps,
// and reads what the game handed to the device (URL, sounds, Android calls).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameDuration = 1f / 60f;

        // ---- scene and assets ----

        // Clears everything (scene objects get OnDisable/OnDestroy, prefabs and assets are dropped), resets Time, Input,
        // timeScale, Random (seed 0), EventSystem.current, instance ids and the records below.
        public static void Reset()
        {
            Lifecycle.Reset();
            AssetTable.Clear();
            Object.ResetIds();
            Time.Reset();
            Input.Reset();
            // Unity starts Random from a varying seed. Seed 0 here makes every reset draw the same
            // numbers.
            Random.InitState(0);
            EventSystem.ResetPointer();
            OpenedUrls.Clear();
            PlayedClips.Clear();
            AndroidCalls.Clear();
            Exceptions.Clear();
        }

        // Objects created and components added between these calls get no messages; at EndSceneLoad every active object's
        // scripts get Awake then OnEnable, object by object in creation order (as Unity after deserializing a scene).
        public static void BeginSceneLoad() => Lifecycle.s_loading++;

        public static void EndSceneLoad()
        {
            if (Lifecycle.s_loading == 0) return;
            if (--Lifecycle.s_loading == 0) Lifecycle.EndSceneLoad();
        }

        // Makes a root GameObject (and everything under it, also added later) a prefab asset: never messaged, not in the scene;
        // Instantiate of it gives a normal scene object. Build prefabs inside BeginSceneLoad/EndSceneLoad.
        public static void MakePrefab(GameObject root)
        {
            if (root.transform.parent != null) root.transform.SetParent(null, false);
            root.m_isPrefab = true;
            Lifecycle.Silence(root);
        }

        // The scene's root objects (active or not) in creation order.
        public static List<GameObject> GetRootObjects() => Lifecycle.Roots();

        // Registers an asset (Sprite, AudioClip, ScriptableObject, prefab, controller, ...) under its name for JsonUtility's
        // {"name":"X"} references and Asset<T>.
        public static void RegisterAsset(Object asset) => AssetTable.Register(asset);

        // The registered asset of this type and name (a component of a registered prefab counts); for Sprite, Texture,
        // Texture2D, Material and AudioClip an unknown name makes a blank placeholder with that name; otherwise null.
        public static T Asset<T>(string name) where T : Object => (T)AssetTable.Find(typeof(T), name);

        // Wires a persistent listener as the inspector does: Invoke calls target.methodName (public or not), with the
        // argument if one is given (Object, int, float, string or bool); Instantiate remaps the target like any reference.
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName, object argument = null)
            => unityEvent.AddPersistent(target, methodName, argument);

        // ---- the loop ----

        // One frame: Time advances 1/60 s (scaled by timeScale), Start for new scripts, Update, coroutines and Invokes,
        // Animators, LateUpdate, WaitForEndOfFrame coroutines, then pending Destroys; the frame's input flags then clear.
        public static void Step() => Lifecycle.Step();

        public static void Step(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Lifecycle.Step();
        }

        public static void Pause(bool paused) => Lifecycle.Pause(paused);
        public static void Focus(bool focused) => Lifecycle.Focus(focused);

        // Time spent in the background: the device's clock (realtimeSinceStartup) moves on while no frame runs.
        public static void PassTime(float seconds) => Time.s_unscaledTime += seconds;

        // The process ends, as the phone ends an app swiped away from the background: the scripts hear nothing.
        public static void Close() => Lifecycle.s_quit = true;

        // Set once Application.Quit has run (OnApplicationQuit sent) or Close; the host ends its loop.
        public static bool QuitRequested => Lifecycle.s_quit;

        // ---- input for the coming frame ----

        // Down (and held) in the next frame, released (GetKeyUp) in the frame after.
        public static void PressKey(KeyCode key) => Input.PressKey(key);

        // Holds or releases a key from the next frame on.
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

        // Mouse button 0 / the single touch: a swipe is SetMouse(true, from), Step, SetMouse(true, to), Step, SetMouse(false, to), Step.
        public static void SetMouse(bool down, Vector2 position) => Input.SetMouse(down, position);

        // A finger down on this UI object: IPointerDownHandler on the first object from it upwards that has an active and
        // enabled handler (else the IPointerClickHandler object becomes the pressed one). Returns the pressed object or null.
        public static GameObject PointerDown(GameObject target) => EventSystem.PointerDown(target);

        // The finger up: IPointerUpHandler on the pressed object, then IPointerClick if the click handler above
        // releasedOver (default: the object pressed down on) is the pressed object.
        public static void PointerUp(GameObject releasedOver = null) => EventSystem.PointerUp(releasedOver);

        // ---- what the game handed to the device ----

        // Every page Application.OpenURL opened, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        // Every clip an AudioSource started with Play, in order.
        public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();

        // Every AndroidJavaObject/AndroidJavaClass call, in order.
        public static readonly List<AndroidCall> AndroidCalls = new List<AndroidCall>();

        // Every exception a script threw into the engine (also logged to standard error).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public sealed class AndroidCall
        {
            public string ClassName;
            public string Method;
            public bool Static;
            public object[] Args;

            public override string ToString() => ClassName + (Static ? "." : "#") + Method + "(" + string.Join(", ", Args) + ")";
        }
    }
}
