// The player's part of a stage, by touch on the Unity stand-in's screen: the player does what each
// page of the tutorial asks, and covers the field with circles, each one held where the screen
// shows the widest free space and lifted once it has stopped growing or an enemy comes near it,
// until the stage clears.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Player
    {
        /// <summary>
        /// Plays the stage shown in the InGameScene, from its countdown, until its clear result
        /// shows (true) or its time is up (false); no circle is grown past the largest size given.
        /// </summary>
        public static bool Play(float largest = 100f)
        {
            Host.RunUntil(() => Find("InGameBeginTitle(Clone)") == null && Find("UIHead(Clone)") != null, 30f);
            for (int turn = 0; turn < 200; turn++)
            {
                if (Find("ResultClear(Clone)") != null) return true;
                if (Find("ContinueWindow(Clone)") != null) return false;
                // The tutorial's first page is read while the stage waits; pages 5 and 12 ask for
                // circles, page 9 to burst one, and the others to touch the screen.
                string page = TutorialPage();
                if (page == "Phase1") Frames(30);
                else if (page == "Phase9") Tap(Field("Circle").First().position);
                else if (page == null || page == "Phase5" || page == "Phase12") Grow(largest);
                else Tap(Vector3.zero);
            }
            return false;
        }

        /// <summary>Presses the button of that name in the object that the screen shows.</summary>
        public static void Press(string window, string button)
        {
            Find(window).GetComponentsInChildren<Button>().First(b => b.name == button).onClick.Invoke();
        }

        /// <summary>Holds a finger in the widest free space while the circle grows, up to the largest size, then lifts it.</summary>
        private static void Grow(float largest)
        {
            KeyValuePair<Vector3, float> room = Room();
            if (room.Value < 0.5f)
            {
                Frames(30);
                return;
            }
            // A circle grows upward from where it starts, so it starts at the bottom of the space.
            Host.SetTouch(0, ToScreen(room.Key - new Vector3(0, room.Value - 0.5f, 0)));
            float size = -1f;
            for (int still = 0; still < 10 && size < largest;)
            {
                Host.Frame();
                // A circle that an enemy broke is tried again, and one that an enemy is about to
                // meet is lifted before it does.
                GameObject held = Find("MyCircle(Clone)");
                if (held == null || Field("Enemy").Any(e => Vector2.Distance(e.position, held.transform.position) - (e.localScale.x + held.transform.localScale.x) / 2 < 0.5f)) break;
                float now = held.transform.localScale.x;
                still = now == size ? still + 1 : 0;
                size = now;
            }
            Lift();
        }

        /// <summary>Touches the point of the field and lifts the finger.</summary>
        private static void Tap(Vector3 point)
        {
            Host.SetTouch(0, ToScreen(point));
            Host.Frame();
            Lift();
        }

        private static void Lift()
        {
            Host.SetTouch(0, null);
            Frames(2);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Host.Frame();
        }

        /// <summary>The tutorial's page that shows, if any.</summary>
        private static string TutorialPage()
        {
            GameObject tutorial = Find("Tutorial(Clone)");
            if (tutorial == null) return null;
            return tutorial.GetComponentsInChildren<Transform>().Where(t => t.gameObject != tutorial).Select(t => t.name).FirstOrDefault(n => n.StartsWith("Phase"));
        }

        /// <summary>The free point of the field farthest from its walls, circles and enemies, with that distance.</summary>
        private static KeyValuePair<Vector3, float> Room()
        {
            Dictionary<string, float> walls = Field("Frame").SelectMany(f => f.Cast<Transform>()).ToDictionary(w => w.name,
                w => w.name == "FrameR" || w.name == "FrameL" ? w.position.x + (w.name == "FrameR" ? -1 : 1) * w.localScale.x / 2
                : w.position.y + (w.name == "FrameU" ? -1 : 1) * w.localScale.y / 2);
            List<Transform> things = Field("Circle").Concat(Field("Enemy")).ToList();
            KeyValuePair<Vector3, float> best = new KeyValuePair<Vector3, float>(Vector3.zero, 0f);
            for (float x = walls["FrameL"]; x <= walls["FrameR"]; x += 0.25f)
            {
                for (float y = walls["FrameD"]; y <= walls["FrameU"]; y += 0.25f)
                {
                    Vector3 p = new Vector3(x, y, 0);
                    float room = Math.Min(Math.Min(x - walls["FrameL"], walls["FrameR"] - x), Math.Min(y - walls["FrameD"], walls["FrameU"] - y));
                    foreach (Transform t in things) room = Math.Min(room, Vector2.Distance(p, t.position) - t.localScale.x / 2);
                    if (room > best.Value) best = new KeyValuePair<Vector3, float>(p, room);
                }
            }
            return best;
        }

        /// <summary>What the field's container of that name (Circle, Enemy, Frame) holds.</summary>
        private static IEnumerable<Transform> Field(string container)
        {
            return Find("InGameMain(Clone)").transform.Find(container).Cast<Transform>();
        }

        /// <summary>The screen point where the field's point shows.</summary>
        public static Vector2 ToScreen(Vector3 point)
        {
            Vector3 v = Camera.main.WorldToViewportPoint(point);
            return new Vector2(v.x * Screen.width, v.y * Screen.height);
        }

        private static GameObject Find(string name)
        {
            return GameObject.Find(name);
        }
    }
}
