// The start: loads the main menu, then reads commands one a line and prints the screen after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    public static class Program {
        public static void Main() {
            Scenes.Register();
            Engine.Boot("MainMenu");
            Console.WriteLine(Screen());
            string line;
            // Input ends at "quit", at the end of input, or once the engine asks to quit,
            // whichever comes first.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
                Console.WriteLine("> " + line.Trim());
                string error = Run(line.Trim());
                // A failed command prints only its reason and leaves the screen unprinted.
                Console.WriteLine(error ?? Screen());
            }
        }

        /// <summary>Carries out one command and runs a frame; returns why it can't, or null.</summary>
        public static string Run(string command) {
            // Runs of spaces count as one separator. A blank line has no words and does nothing.
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return null;
            switch (words[0]) {
                // "wait" and "key" return before the Step below, so only slider, fire and button
                // commands step a frame here.
                case "wait":
                    Engine.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return null;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    return null;
                case "slider":
                    // Last in drawing order is the one drawn on top, so a covered slider with the
                    // same name loses.
                    Slider slider = Active<Slider>().LastOrDefault(s => s.name == words[1]);
                    if (slider == null) return "no slider " + words[1];
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "fire":
                    FPSPlayer player = UnityEngine.Object.FindObjectOfType<FPSPlayer>();
                    if (player == null) return "no player here";
                    // "fire" and "fire head" shoot with no target. "fire Enemy2 head" aims at
                    // Enemy2, and any word "head" makes it a headshot.
                    AI target = words.Length > 1 && words[1] != "head" ? Active<AI>().FirstOrDefault(a => a.name == words[1]) : null;
                    if (words.Length > 1 && words[1] != "head" && target == null) return "no enemy " + words[1];
                    player.Fire(target, words.Contains("head"));
                    break;
                default:
                    // The whole line is matched, spaces included, so "more games" must equal a
                    // name or label text exactly, apart from case.
                    Button button = Active<Button>().LastOrDefault(b => Matches(b.gameObject, command));
                    if (button == null) return "no button " + command;
                    button.onClick.Invoke();
                    break;
            }
            Engine.Step();
            return null;
        }

        /// <summary>
        /// Only direct children's labels count, and a label whose own object is inactive is
        /// skipped.
        /// </summary>
        static bool Matches(GameObject go, string command) =>
            string.Equals(go.name, command, StringComparison.OrdinalIgnoreCase)
            || Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).GetComponent<Text>())
                .Any(t => t != null && t.gameObject.activeSelf && string.Equals(t.text, command, StringComparison.OrdinalIgnoreCase));

        /// <summary>Components on active objects in drawing order; UI only on the topmost screen, which covers the rest.</summary>
        static System.Collections.Generic.IEnumerable<T> Active<T>() where T : Component {
            System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go) =>
                new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));
            var roots = Engine.Roots().ToList();
            // UI types come only from the last root that shows UI. Other components, such as AI,
            // come from every root.
            if (typeof(T).Namespace == "UnityEngine.UI") roots = roots.Where(ShowsUI).TakeLast(1).ToList();
            return roots.SelectMany(Tree).Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null);
        }

        /// <summary>The active UI, the soldiers in sight and the labels OnGUI drew.</summary>
        public static string Screen() {
            // A timeScale of exactly 0 is read as paused.
            var sb = new StringBuilder("=== " + Engine.Scene + (Time.timeScale == 0 ? " (paused)" : "") + " ===\n");
            foreach (GameObject root in Engine.Roots()) Describe(root, 0, sb);
            AI[] soldiers = Active<AI>().ToArray();
            // Enemies are listed before allies, with hit points rounded to whole numbers.
            foreach (var (faction, side) in new[] { (2, "enemies"), (1, "allies") }) {
                string names = string.Join(", ", soldiers.Where(a => a.factionNum == faction).Select(a => $"{a.name} {a.hitPoints:0}hp"));
                if (names != "") sb.AppendLine(side + ": " + names);
            }
            foreach (string label in Engine.Labels) sb.AppendLine("label: " + label);
            return sb.ToString().TrimEnd();
        }

        static bool HasUI(GameObject go) =>
            go.GetComponent<Text>() != null || go.GetComponent<Image>() != null || go.GetComponent<Button>() != null
            || go.GetComponent<Slider>() != null || go.GetComponent<ScrollRect>() != null;

        static bool ShowsUI(GameObject go) =>
            go.activeInHierarchy && (HasUI(go) || Enumerable.Range(0, go.transform.childCount).Any(i => ShowsUI(go.transform.GetChild(i).gameObject)));

        static void Describe(GameObject go, int depth, StringBuilder sb) {
            // Roots with no visible UI are left out of the tree. Soldiers still appear through the
            // lists below.
            if (!go.activeInHierarchy || (depth == 0 && !ShowsUI(go))) return;
            var line = new StringBuilder(new string(' ', depth * 2));
            line.Append(go.GetComponent<Button>() != null ? "[" + go.name + "]" : go.name);
            if (go.GetComponent<Text>() is Text text) line.Append(" \"" + text.text + "\"" + Tint(text.color));
            if (go.GetComponent<Image>() is Image image) {
                if (image.sprite != null) line.Append(" image " + image.sprite.name);
                if (image.fillAmount < 1f) line.Append($" fill {image.fillAmount:0.00}");
                if (image.color.a < 1f) line.Append($" alpha {image.color.a:0.00}");
                line.Append(Tint(image.color));
            }
            if (go.GetComponent<Slider>() is Slider slider) line.Append($" slider {slider.value:0.##} ({slider.minValue:0.##}..{slider.maxValue:0.##})");
            // Unity gives 1 at the top, so this prints 0.00 at the top and 1.00 at the bottom.
            if (go.GetComponent<ScrollRect>() is ScrollRect scroll) line.Append($" scrolled {1 - scroll.verticalNormalizedPosition:0.00}");
            // Only non-UI objects report turning, and only the yaw. A quarter turn prints "turned
            // 90°".
            if (!HasUI(go) && go.transform.localRotation != Quaternion.identity) line.Append($" turned {go.transform.localRotation.eulerAngles.y:0}°");
            sb.AppendLine(line.ToString());
            for (int i = 0; i < go.transform.childCount; i++) Describe(go.transform.GetChild(i).gameObject, depth + 1, sb);
        }

        /// <summary>
        /// Only pure red is flagged. Any other tint prints nothing.
        /// </summary>
        static string Tint(Color c) => c == Color.red ? " (red)" : "";
    }
}
