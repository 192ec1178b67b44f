// Stand-in of the Unity player: plugs in the game server stand-in, registers the scenes, loads scene 0
// (Intro) and runs frames, reading commands from standard input, one a line:
//   run N                      run N frames
//   call Type.Method [args]    call a public method of the first active Type, as a button wired in a scene would
//   tap Path/To/Object [text]  click a Button, flip a Toggle, type text into an InputField and end the edit, move a Slider to text, or
//                              click an object its scripts take clicks on (OnMouseDown then OnMouseUp, as Unity sends a collider's click,
//                              or the pointer handlers); the path is the longest run of words naming an active object
//   print [Path/To/Object]     the active hierarchy (or one object's) with the components and texts on it
//   facebook [id]              the Facebook account a later Facebook login signs in (none without an id: the default)
//   quit
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public static class Program
    {
        const int FramesAfterCommand = 10;

        public static void Main()
        {
            PhotonNetwork.RegisterServer(PhotonNetwork.PhotonServerSettings.ServerAddress, new GameServer.GameServer());
            Scenes.Register();
            SceneManager.LoadScene(0);
            StandIn.Step(FramesAfterCommand);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string rest = line.Substring(words[0].Length).Trim();
                try
                {
                    switch (words[0])
                    {
                        case "run": StandIn.Step(int.Parse(words[1])); continue;
                        case "call": Call(words[1], words.Skip(2).ToArray()); break;
                        case "tap":
                            {
                                // The path is the longest run of words naming an active object (names may hold spaces); the rest is the text.
                                int pathWords = Enumerable.Range(1, words.Length - 1).Reverse().FirstOrDefault(n => Names(string.Join(" ", words.Skip(1).Take(n))), 1);
                                Tap(string.Join(" ", words.Skip(1).Take(pathWords)), words.Length > pathWords + 1 ? string.Join(" ", words.Skip(pathWords + 1)) : null);
                                break;
                            }
                        case "print": Print(rest.Length > 0 ? rest : null); continue;
                        case "facebook": SPFacebook.StandInSignIn(words.Length > 1 ? new FB_UserInfo(words[1]) : null); continue;
                        case "quit": return;
                        default: Console.WriteLine("commands: run N | call Type.Method [args] | tap Path [text] | print [Path] | facebook [id] | quit"); continue;
                    }
                }
                catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
                StandIn.Step(FramesAfterCommand);
            }
        }

        static void Call(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
            if (type == null) { Console.WriteLine("no component class " + typeName); return; }
            var component = Object.FindObjectOfType(type);
            if (component == null) { Console.WriteLine("no active " + typeName); return; }
            var method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && !m.IsGenericMethodDefinition
                && (m.GetParameters().Length >= args.Length || IsParams(m.GetParameters().LastOrDefault()) || m.GetParameters().LastOrDefault()?.ParameterType == typeof(string))
                && m.GetParameters().Skip(args.Length).All(p => p.IsOptional || IsParams(p)));
            if (method == null) { Console.WriteLine("no public " + typeName + "." + methodName + " taking " + args.Length + " arguments"); return; }
            var parameters = method.GetParameters();
            // A last string parameter takes the rest of the line, spaces and all.
            var values = parameters.Select((p, i) => IsParams(p) ? ParamsArray(args.Skip(i).ToArray(), p.ParameterType.GetElementType())
                : i == parameters.Length - 1 && p.ParameterType == typeof(string) && args.Length > parameters.Length ? string.Join(" ", args.Skip(i))
                : i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            method.Invoke(method.IsStatic ? null : component, values);
        }

        static bool IsParams(System.Reflection.ParameterInfo parameter)
        {
            return parameter != null && parameter.IsDefined(typeof(ParamArrayAttribute), false);
        }

        /// <summary>The words left for a params parameter, each converted to its element type.</summary>
        static Array ParamsArray(string[] args, Type elementType)
        {
            var array = Array.CreateInstance(elementType, args.Length);
            for (int i = 0; i < args.Length; i++) array.SetValue(Convert(args[i], elementType), i);
            return array;
        }

        /// <summary>A word for an object parameter (a popup's Init arguments) is a bool or a number when it reads as one, else the text.</summary>
        static object Convert(string text, Type type)
        {
            if (type == typeof(object)) return bool.TryParse(text, out bool flag) ? flag : int.TryParse(text, out int number) ? number : long.TryParse(text, out long big) ? big : (object)text;
            if (type.IsEnum) return Enum.Parse(type, text);
            if (text == "null" && !type.IsValueType) return null;
            return System.Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Whether path names an active object, looked up without GameObject.Find (which makes a placeholder's missing children).</summary>
        static bool Names(string path)
        {
            return Object.FindObjectsOfType<Transform>().Any(t => FullPath(t) == path || FullPath(t).EndsWith("/" + path));
        }

        static string FullPath(Transform t) { return t.parent == null ? t.name : FullPath(t.parent) + "/" + t.name; }

        static void Tap(string path, string text)
        {
            var go = GameObject.Find(path);
            if (go == null) { Console.WriteLine("no active object " + path); return; }
            // GetComponents: GetComponent on a placeholder would add what it is asked for.
            var input = go.GetComponents<InputField>().FirstOrDefault();
            var toggle = go.GetComponents<Toggle>().FirstOrDefault();
            var button = go.GetComponents<Button>().FirstOrDefault();
            if (input != null) { input.text = text ?? ""; input.onEndEdit.Invoke(input.text); }
            else if (toggle != null) { if (toggle.interactable) toggle.isOn = !toggle.isOn; }
            else if (button != null) { if (button.interactable) { button.Select(); button.onClick.Invoke(); } else Console.WriteLine(path + " is not interactable"); }
            else if (go.GetComponents<Slider>().Any() && text != null) go.GetComponents<Slider>().First().value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            else if (go.GetComponents<MonoBehaviour>().Any(behaviour => behaviour.GetType().GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null))
            {
                go.SendMessage("OnMouseDown");
                go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            }
            else if (go.GetComponents<IEventSystemHandler>().Any())
            {
                // A press and release where it was pressed, as the EventSystem sends them to the pointer handlers.
                var pointer = new PointerEventData(EventSystem.current);
                foreach (var handler in go.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(pointer);
                foreach (var handler in go.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(pointer);
                foreach (var handler in go.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(pointer);
            }
            else Console.WriteLine(path + " has no Button, Toggle, InputField, OnMouseDown or pointer handler");
        }

        static void Print(string path)
        {
            if (path != null)
            {
                var go = GameObject.Find(path);
                if (go == null) Console.WriteLine("no active object " + path); else Print(go.transform, 0);
                return;
            }
            foreach (var scene in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).GroupBy(t => t.gameObject.scene.name))
            {
                Console.WriteLine("[" + scene.Key + "]");
                foreach (var root in scene) Print(root, 1);
            }
        }

        static void Print(Transform t, int depth)
        {
            var components = t.GetComponents<Component>();
            var parts = components.Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToList();
            string text = components.OfType<Text>().FirstOrDefault()?.text ?? components.OfType<TMP_Text>().FirstOrDefault()?.text
                ?? components.OfType<InputField>().FirstOrDefault()?.text ?? components.OfType<TextMesh>().FirstOrDefault()?.text;
            Console.WriteLine(new string(' ', depth * 2) + t.name + (parts.Count > 0 ? " [" + string.Join(", ", parts) + "]" : "")
                + (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", "\\n") + "\""));
            foreach (Transform child in t) if (child.gameObject.activeSelf) Print(child, depth + 1);
        }
    }
}
