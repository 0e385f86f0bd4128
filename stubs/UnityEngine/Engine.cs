// Stand-in for the Unity engine: the scene and the frame loop that calls the scripts, game time
// in fixed steps, and coroutines. The host builds a scene of GameObjects and calls Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Destroys the whole scene and sets the clock back, so the next scene starts empty.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList()) g.Kill();
            routines.Clear();
            touching.Clear();
            Time.frameCount = 0;
            Time.time = 0;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Round(seconds / FrameTime); i > 0; i--)
            {
                Time.frameCount++;
                Time.time = Time.frameCount * FrameTime;
                Starts();
                Triggers();
                foreach (MonoBehaviour m in Live<MonoBehaviour>())
                    if (m.started && IsLive(m)) m.Send("Update");
                Resume(false);
                Starts();
                Resume(true);
            }
        }

        internal static List<T> Live<T>() where T : Component =>
            objects.SelectMany(g => g.components.OfType<T>()).Where(IsLive).ToList();

        static bool IsLive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static void Starts()
        {
            foreach (MonoBehaviour m in Live<MonoBehaviour>())
            {
                if (m.started || !IsLive(m)) continue;
                m.started = true;
                m.Send("Start");
            }
        }

        static void Triggers()
        {
            List<BoxCollider> boxes = Live<BoxCollider>().Where(b => b.isTrigger).ToList();
            foreach (CharacterController controller in Live<CharacterController>())
                foreach (BoxCollider box in boxes)
                {
                    // Inside means the controller's position point lies in the box; Unity tests
                    // the controller's capsule against the collider's volume.
                    bool inside = box.Contains(controller.transform.position);
                    if (inside == touching.Contains((controller, box))) continue;
                    if (inside) touching.Add((controller, box));
                    else touching.Remove((controller, box));
                    foreach (MonoBehaviour m in box.gameObject.components.Concat(controller.gameObject.components).OfType<MonoBehaviour>().ToList())
                        m.Send(inside ? "OnTriggerEnter" : "OnTriggerExit", controller);
                }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && r.Ready(endOfFrame)) Step(r);
        }

        internal static void StopRoutines(Component owner) => routines.RemoveAll(r => ReferenceEquals(r.owner, owner));

        internal static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            r.time = Time.time;
            if (!r.body.MoveNext()) routines.Remove(r);
        }
    }

    class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal int frame;
        internal float time;

        internal bool Ready(bool endOfFrame)
        {
            if (body.Current is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (body.Current is WaitForSeconds wait) return Time.time >= time + wait.seconds - 0.0001f;
            // Any other yielded value, null included, waits one frame; Unity waits for some, such
            // as another coroutine or an AsyncOperation, to finish.
            return Time.frameCount > frame;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s; Unity's follows the real length of each frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }
}
