// Stand-in for the HoloLens hand and camera (input) and for the renderer (output: what changed in the scene).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using QRTracking;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using VallezaFramework;

namespace Player
{
    /// <summary>
    /// The HoloLens hand and camera: runs one command line on the scene, lets the loop run on, and returns what
    /// changed in the scene since the last output (one line a change) or why the command was refused.
    /// </summary>
    public class Hand
    {
        /// <summary>How long the loop runs on after each command (the buttons wait 245 ms, the QR tracker 500 ms).</summary>
        public const float SettleSeconds = 0.6f;

        private Dictionary<GameObject, State> last;

        /// <summary>Takes the current scene as the baseline of the next output.</summary>
        public Hand()
        {
            last = Snapshot();
        }

        /// <summary>True once `quit` ran.</summary>
        public bool Quit { get; private set; }

        /// <summary>The exception the last command raised, if any (also printed as an `error` line).</summary>
        public Exception LastError { get; private set; }

        /// <summary>A fresh scene, built and started (one frame: GameRoot.Start runs), and a hand on it.</summary>
        public static Hand StartScene()
        {
            SceneManager.NewScene();
            SceneBuilder.Build();
            PlayerLoop.Step();
            return new Hand();
        }

        /// <summary>The views shown now (and the clips played so far); the baseline becomes the current scene.</summary>
        public string Summary()
        {
            var lines = new List<string>();
            foreach (var go in AllObjects())
            {
                if (go.activeInHierarchy && go.GetComponent<BaseWindow>() != null)
                {
                    lines.Add("shown " + PathOf(go));
                }
            }
            last = Snapshot();
            lines.AddRange(DrainPlayed());
            return string.Join("\n", lines);
        }

        /// <summary>Runs one command line and returns what to print.</summary>
        public string Run(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                return "";
            }
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            LastError = null;
            try
            {
                return Execute(command, rest);
            }
            catch (Exception e)
            {
                LastError = e;
                var error = "error: " + e.GetType().Name + ": " + e.Message;
                var changes = Changes();
                return changes.Length == 0 ? error : error + "\n" + changes;
            }
        }

        private string Execute(string command, string rest)
        {
            switch (command)
            {
                case "poke":
                    return Press(rest, 0f);
                case "hold":
                {
                    int i = rest.LastIndexOf(' ');
                    if (i < 0 || !TryFloat(rest.Substring(i + 1), out float seconds))
                    {
                        return "usage: hold PATH SECONDS";
                    }
                    return Press(rest.Substring(0, i).Trim(), seconds);
                }
                case "focus":
                    return Focus(rest, true);
                case "unfocus":
                    return Focus(rest, false);
                case "touch":
                    return Touch(rest);
                case "click":
                    return Click(rest);
                case "palm":
                    return Palm(rest);
                case "qr":
                    return Qr(rest);
                case "wait":
                    if (!TryFloat(rest, out float wait))
                    {
                        return "usage: wait SECONDS";
                    }
                    return Settle(wait);
                case "call":
                    return Call(rest);
                case "quit":
                    Quit = true;
                    return "";
                default:
                    return "unknown command: " + command
                        + " (poke, hold, focus, unfocus, touch, click, palm up|down, qr, wait, call, quit)";
            }
        }

        #region Commands

        /// <summary>poke / hold: focus, touch, press, (hold), release, untouch, unfocus.</summary>
        private string Press(string path, float seconds)
        {
            string refusal = Reach(path, out Interactable interactable);
            if (refusal != null)
            {
                return refusal;
            }
            var button = interactable.GetComponent<PressableButtonHoloLens2>();
            if (button == null)
            {
                return PathOf(interactable.gameObject) + " is not a button (touch or click it)";
            }
            SetFocus(interactable, true);
            button.IsTouching = true;
            // Unlike a real finger on an MRTK pressable button, nothing moves or travels here:
            // IsTouching is set directly and ButtonPressed and ButtonReleased are invoked in turn,
            // so the button's press and release distances play no part.
            button.ButtonPressed.Invoke();
            if (seconds > 0)
            {
                PlayerLoop.Advance(seconds);
            }
            button.ButtonReleased.Invoke();
            button.IsTouching = false;
            SetFocus(interactable, false);
            return Settle(SettleSeconds);
        }

        private string Focus(string path, bool on)
        {
            string refusal = Reach(path, out Interactable interactable);
            if (refusal != null)
            {
                return refusal;
            }
            SetFocus(interactable, on);
            return Settle(SettleSeconds);
        }

        private string Touch(string path)
        {
            string refusal = Reach(path, out Interactable interactable);
            if (refusal != null)
            {
                return refusal;
            }
            var touch = Receiver<InteractableOnTouchReceiver>(interactable);
            if (touch == null)
            {
                return PathOf(interactable.gameObject) + " has no touch receiver (poke or click it)";
            }
            // Only the touch start event is raised; unlike a real touch, no touch end follows when
            // the hand leaves.
            touch.OnTouchStart.Invoke();
            return Settle(SettleSeconds);
        }

        private string Click(string path)
        {
            string refusal = Reach(path, out Interactable interactable);
            if (refusal != null)
            {
                return refusal;
            }
            // Only OnClick's listeners run here; a pointer click in MRTK goes through the
            // Interactable itself, which also advances its toggle dimension, and that does not
            // happen here.
            interactable.OnClick.Invoke();
            return Settle(SettleSeconds);
        }

        private string Palm(string rest)
        {
            if (rest != "up" && rest != "down")
            {
                return "usage: palm up | palm down";
            }
            var palms = AllObjects().Select(go => go.GetComponent<HandConstraintPalmUp>())
                .Where(p => p != null && p.enabled && p.gameObject.activeInHierarchy).ToList();
            if (palms.Count == 0)
            {
                return "no hand constraint is active: nothing follows the palm";
            }
            // Every active palm constraint gets the event at once, with no tracked hand and no
            // palm-facing check such as MRTK's HandConstraintPalmUp makes before raising these
            // events.
            foreach (var palm in palms)
            {
                if (rest == "up")
                {
                    palm.OnFirstHandDetected.Invoke();
                }
                else
                {
                    palm.OnLastHandLost.Invoke();
                }
            }
            return Settle(SettleSeconds);
        }

        /// <summary>qr CONTENT X Y Z: the camera sees a code (only while the tracker runs).</summary>
        private string Qr(string rest)
        {
            var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 4 || !TryFloat(parts[parts.Length - 3], out float x)
                || !TryFloat(parts[parts.Length - 2], out float y) || !TryFloat(parts[parts.Length - 1], out float z))
            {
                return "usage: qr CONTENT X Y Z";
            }
            string content = string.Join(" ", parts.Take(parts.Length - 3));
            if (QRCodesManager.Instance == null)
            {
                return "no QR tracker in the scene";
            }
            if (!QRCodesManager.Instance.SeeCode(content, new Vector3(x, y, z)))
            {
                return "QR tracking is off: the camera sees nothing";
            }
            return Settle(SettleSeconds);
        }

        /// <summary>call TYPE.METHOD: calls a parameterless method of the scene's component of that type
        /// (what no button reaches, e.g. ParticleSystemSceneComponent.SetZoomFollowParent).</summary>
        private string Call(string rest)
        {
            int dot = rest.LastIndexOf('.');
            if (dot < 0)
            {
                return "usage: call TYPE.METHOD";
            }
            var type = typeof(SceneComponent).Assembly.GetTypes().FirstOrDefault(t => t.Name == rest.Substring(0, dot));
            var method = type?.GetMethod(rest.Substring(dot + 1),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
            {
                return "no method " + rest + "()";
            }
            var getComponent = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type);
            object component = AllObjects().Select(go => getComponent.Invoke(go, null)).FirstOrDefault(c => c != null);
            if (component == null)
            {
                return "no " + type.Name + " in the scene";
            }
            var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.FieldType == typeof(string) || f.FieldType.IsPrimitive).ToList();
            var before = fields.Select(f => Convert.ToString(f.GetValue(component), CultureInfo.InvariantCulture)).ToList();
            object result = method.Invoke(component, null);
            var lines = new List<string> { "called " + rest + (method.ReturnType == typeof(void) ? "" : ": " + result) };
            for (int i = 0; i < fields.Count; i++)
            {
                var now = Convert.ToString(fields[i].GetValue(component), CultureInfo.InvariantCulture);
                if (now != before[i])
                {
                    lines.Add("field " + type.Name + "." + fields[i].Name + ": " + now);
                }
            }
            var changes = Settle(SettleSeconds);
            if (changes.Length > 0)
            {
                lines.Add(changes);
            }
            return string.Join("\n", lines);
        }

        /// <summary>Lets the loop run on, then returns what changed.</summary>
        private string Settle(float seconds)
        {
            if (seconds > 0)
            {
                PlayerLoop.Advance(seconds);
            }
            return Changes();
        }

        private static void SetFocus(Interactable interactable, bool on)
        {
            // Focus is set directly on the Interactable and its focus receiver is called, whereas
            // in MRTK focus comes from a pointer landing on the object's collider.
            interactable.HasFocus = on;
            var focus = Receiver<InteractableOnFocusReceiver>(interactable);
            if (focus != null)
            {
                if (on)
                {
                    focus.OnFocusOn.Invoke();
                }
                else
                {
                    focus.OnFocusOff.Invoke();
                }
            }
        }

        private static T Receiver<T>(Interactable interactable) where T : class
        {
            foreach (var interactableEvent in interactable.InteractableEvents)
            {
                if (interactableEvent.Receiver is T receiver)
                {
                    return receiver;
                }
            }
            return null;
        }

        /// <summary>The Interactable the hand can reach at PATH, or why not.</summary>
        private static string Reach(string path, out Interactable interactable)
        {
            // Only visibility and the Interactable's enabled flag are checked; unlike a real hand,
            // there is no distance, collider or line-of-sight test, so any shown object can be
            // reached from anywhere.
            interactable = null;
            var go = Resolve(path, out string error);
            if (go == null)
            {
                return error;
            }
            if (!go.activeInHierarchy)
            {
                return "cannot reach " + PathOf(go) + ": it is hidden";
            }
            interactable = go.GetComponent<Interactable>();
            if (interactable == null)
            {
                return PathOf(go) + " has no Interactable: the hand cannot use it";
            }
            if (!interactable.enabled)
            {
                return "cannot use " + PathOf(go) + ": its Interactable is disabled";
            }
            return null;
        }

        private static bool TryFloat(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        #endregion

        #region Scene paths

        /// <summary>Every object of the active scene (inactive ones too), depth first in scene order.</summary>
        public static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                Walk(root.transform, list);
            }
            return list;
        }

        private static void Walk(Transform transform, List<GameObject> list)
        {
            list.Add(transform.gameObject);
            for (int i = 0; i < transform.childCount; i++)
            {
                Walk(transform.GetChild(i), list);
            }
        }

        /// <summary>The object's scene path, e.g. "UI/ModelSelect/Offline".</summary>
        public static string PathOf(GameObject go)
        {
            var path = go.name;
            for (var parent = go.transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }

        /// <summary>The object at a scene path or a unique tail of one ("ModelSelect/Offline", "jlsx_kg26_2");
        /// among several, the only one shown. Null when unknown or ambiguous.</summary>
        public static GameObject Find(string path)
        {
            return Resolve(path, out _);
        }

        private static GameObject Resolve(string path, out string error)
        {
            error = null;
            var all = AllObjects();
            var matches = all.Where(go => PathOf(go) == path).ToList();
            if (matches.Count == 0)
            {
                matches = all.Where(go => PathOf(go).EndsWith("/" + path, StringComparison.Ordinal)).ToList();
            }
            if (matches.Count == 0)
            {
                error = "no object " + path + " in the scene";
                return null;
            }
            if (matches.Count > 1)
            {
                var shown = matches.Where(go => go.activeInHierarchy).ToList();
                if (shown.Count != 1)
                {
                    error = path + " is ambiguous: " + string.Join(", ", matches.Select(PathOf));
                    return null;
                }
                return shown[0];
            }
            return matches[0];
        }

        #endregion

        #region Output (the renderer stand-in)

        /// <summary>What changed in the scene since the last output, one line a change, then the clips played.</summary>
        public string Changes()
        {
            // Nothing is drawn here: the renderer's output is this text comparison of two
            // snapshots of the scene, so only the transform, text, material, colour, outline and
            // particle scaling values recorded in State can show up as changes.
            var now = Snapshot();
            var lines = new List<string>();
            foreach (var pair in last)
            {
                if (!now.ContainsKey(pair.Key) && (pair.Value.Parent == null || now.ContainsKey(pair.Value.Parent)))
                {
                    lines.Add("removed " + pair.Value.Path);
                }
            }
            foreach (var pair in now)
            {
                var state = pair.Value;
                if (!last.TryGetValue(pair.Key, out State before))
                {
                    if (state.Parent == null || last.ContainsKey(state.Parent))
                    {
                        lines.Add("added " + state.Path + (state.Active ? "" : " (hidden)"));
                    }
                    continue;
                }
                if (state.Parent != before.Parent)
                {
                    lines.Add("parent " + state.Path + ": " + before.ParentPath + " -> " + state.ParentPath);
                }
                if (state.Active != before.Active && CausedHere(state, before, now))
                {
                    lines.Add((state.Active ? "shown " : "hidden ") + state.Path);
                }
                Compare(lines, "position", state.Path, before.Position, state.Position);
                Compare(lines, "angles", state.Path, before.Angles, state.Angles);
                Compare(lines, "scale", state.Path, before.Scale, state.Scale);
                Compare(lines, "text", state.Path, before.Text, state.Text);
                Compare(lines, "materials", state.Path, before.Materials, state.Materials);
                if (state.Materials == before.Materials && state.Colours != null)
                {
                    for (int i = 0; i < state.Colours.Length; i++)
                    {
                        Compare(lines, "colour", state.Path, before.Colours[i], state.Colours[i]);
                    }
                }
                Compare(lines, "outline", state.Path, before.Outline, state.Outline);
                Compare(lines, "particles", state.Path, before.Particles, state.Particles);
            }
            last = now;
            lines.AddRange(DrainPlayed());
            return string.Join("\n", lines);
        }

        /// <summary>An object's shown/hidden change is printed where it starts: not when its parent's changed too.</summary>
        private bool CausedHere(State state, State before, Dictionary<GameObject, State> now)
        {
            if (state.Parent == null || state.Parent != before.Parent || !last.TryGetValue(state.Parent, out State parentBefore))
            {
                return true;
            }
            return now[state.Parent].Active == parentBefore.Active;
        }

        private static void Compare(List<string> lines, string kind, string path, string before, string now)
        {
            if (before != now)
            {
                lines.Add(kind + " " + path + ": " + (now ?? "none"));
            }
        }

        private static List<string> DrainPlayed()
        {
            var lines = AudioSource.PlayLog.Select(entry => "played " + entry).ToList();
            AudioSource.PlayLog.Clear();
            return lines;
        }

        private sealed class State
        {
            public string Path;
            public GameObject Parent;
            public string ParentPath;
            public bool Active;
            public string Position;
            public string Angles;
            public string Scale;
            public string Text;
            public string Materials;
            public string[] Colours;
            public string Outline;
            public string Particles;
        }

        private static Dictionary<GameObject, State> Snapshot()
        {
            var states = new Dictionary<GameObject, State>();
            foreach (var go in AllObjects())
            {
                var transform = go.transform;
                var state = new State
                {
                    Path = PathOf(go),
                    Parent = transform.parent == null ? null : transform.parent.gameObject,
                    ParentPath = transform.parent == null ? "(scene root)" : PathOf(transform.parent.gameObject),
                    Active = go.activeInHierarchy,
                    Position = Format(transform.localPosition),
                    Angles = Format(transform.localEulerAngles),
                    Scale = Format(transform.localScale),
                };
                var label = go.GetComponent<TextMeshProUGUI>();
                var toolTip = go.GetComponent<ToolTip>();
                state.Text = label != null ? label.text : toolTip != null ? toolTip.ToolTipText : null;
                var renderer = go.GetComponent<MeshRenderer>();
                if (renderer != null)
                {
                    var materials = renderer.materials ?? new Material[0];
                    state.Materials = string.Join(", ", materials.Select(m => m == null ? "none" : m.name));
                    state.Colours = materials.Select(m => m == null ? "none" : m.name + " " + Format(m.color)).ToArray();
                }
                var outline = go.GetComponent<MeshOutline>();
                if (outline != null)
                {
                    state.Outline = (outline.enabled ? "on " : "off ") + outline.OutlineWidth.ToString("0.###", CultureInfo.InvariantCulture);
                }
                var particles = go.GetComponent<ParticleSystem>();
                if (particles != null)
                {
                    state.Particles = "scaling " + particles.scalingMode;
                }
                states[go] = state;
            }
            return states;
        }

        private static string Format(Vector3 v)
        {
            return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";
        }

        private static string Format(Color c)
        {
            return "(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
        }

        private static string Format(float f)
        {
            var text = f.ToString("F2", CultureInfo.InvariantCulture);
            return text == "-0.00" ? "0.00" : text;
        }

        #endregion
    }
}
