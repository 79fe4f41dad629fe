using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plays the engine's part: loads the "Select" scene, runs the frames and hands the player's
/// commands, one a line, to the game. README.md lists the commands.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int i = Array.IndexOf(args, "--prefs");
        if (i < 0 || i + 1 >= args.Length)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- --prefs FILE");
            return 2;
        }
        PlayerPrefs.FilePath = args[i + 1];
        SceneManager.Register("Select", SelectScene.Build);
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.LoadScene("Select");
        EngineLoop.Step();
        Console.WriteLine("Select scene");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            try
            {
                Console.WriteLine(Run(w));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string Run(string[] w)
    {
        // A path may hold spaces, as in "Button (3)".
        string path = string.Join(" ", w, 1, Math.Max(w.Length - (w[0] == "status" || w[0] == "anim" ? 2 : 1), 0));
        switch (w[0])
        {
            case "frames":
                int n = int.Parse(w[1]);
                for (int f = 0; f < n; f++) EngineLoop.Step();
                return n + " frames";
            case "click":
                GameObject go = Scene.Find(path);
                Button button = go == null ? null : go.GetComponent<Button>();
                if (button == null) return "no button " + path;
                if (!go.activeInHierarchy) return path + " is not active";
                button.onClick.Invoke();
                return "clicked " + path;
            case "back":
                Input.PressKey(KeyCode.Escape);
                EngineLoop.Step();
                return "back";
            case "show":
                List<string> lines = new List<string>();
                if (w.Length > 1)
                {
                    GameObject top = Scene.Find(path);
                    if (top == null) return "no object " + path;
                    if (!top.activeInHierarchy) return path + " is not active";
                    Show(top, path, lines);
                }
                else
                {
                    foreach (GameObject o in EngineLoop.Roots) Show(o, o.name, lines);
                }
                return string.Join(Environment.NewLine, lines);
            case "stick":
                CrossPlatformInputManager.SetAxis("Horizontal", F(w[1]));
                CrossPlatformInputManager.SetAxis("Vertical", F(w[2]));
                return "stick " + w[1] + " " + w[2];
            case "ball":
                Ball ball = Scene.FindComponent<Ball>();
                if (ball == null) return "no ball in this scene";
                ball.SetHorizontalPosition(new Vector3(F(w[1]), 0f, F(w[2])));
                ball.GetComponent<Rigidbody>().velocity = w.Length > 4 ? new Vector3(F(w[3]), 0f, F(w[4])) : Vector3.zero;
                return "ball " + ball.transform.position;
            case "status":
                GameObject p = Scene.Find(path);
                PlayerStatus ps = p == null ? null : p.GetComponent<PlayerStatus>();
                if (ps == null) return "no player " + path;
                ps.status = Enum.Parse<PlayerStatus.Status>(w[w.Length - 1]);
                return path + " " + ps.status;
            case "anim":
                // The animator controller's part: its transitions start the clips that the code reads.
                GameObject model = Scene.Find(path);
                Player player = model == null ? null : model.GetComponent<Player>();
                if (player == null) return "no player " + path;
                player.AnimatorPlay(w[w.Length - 1]);
                return path + " plays " + w[w.Length - 1];
            case "state":
                GameManage gm = Scene.FindComponent<GameManage>();
                if (gm == null) return "no game in this scene";
                gm.state = Enum.Parse<GameManage.State>(w[1]);
                return "state " + gm.state;
        }
        return "unknown command " + w[0];
    }

    // One line for each active object: its text, sprite, position and rotation, and for a player
    // its status and animator state.
    static void Show(GameObject o, string path, List<string> lines)
    {
        if (!o.activeInHierarchy) return;
        string s = path;
        Text text = o.GetComponent<Text>();
        if (text != null) s += " text \"" + text.text + "\"";
        Image image = o.GetComponent<Image>();
        if (image != null) s += " sprite " + (image.sprite == null ? "none" : image.sprite.name);
        RectTransform rect = o.transform as RectTransform;
        if (rect != null && rect.anchoredPosition3D != Vector3.zero) s += " anchored " + rect.anchoredPosition3D;
        if (o.transform.position != Vector3.zero) s += " pos " + o.transform.position;
        float rotY = o.transform.rotation.eulerAngles.y;
        if (Mathf.Abs(rotY) > 0.05f) s += " rotY " + rotY.ToString("F0", CultureInfo.InvariantCulture);
        PlayerStatus status = o.GetComponent<PlayerStatus>();
        if (status != null)
        {
            Animator animator = o.GetComponentInChildren<Animator>();
            s += " status " + status.status + " anim " + animator.stateName + " " + animator.GetCurrentAnimatorStateInfo(0).normalizedTime.ToString("F2", CultureInfo.InvariantCulture);
        }
        lines.Add(s);
        foreach (Transform child in o.transform) Show(child.gameObject, path + "/" + child.gameObject.name, lines);
    }
}
