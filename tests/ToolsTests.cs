/*
 * Covers the smaller scripts and the Tools3WG helpers: camera switching, the scene and URL loader,
 * click-to-target for the AI car, level editor paging, gizmos, screenshots, the screenshot
 * uploader, range searches, time formatting, canvas fades, child lookups and button actions. The
 * scene tests open Level or Roof and act through Find, Engine clicks, contacts and run time. The
 * helper tests build bare GameObjects with Scenes and call the static methods directly, so they
 * need no scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ToolsTests : World
{
    GameObject Player { get { return GameObject.FindGameObjectsWithTag("Player")[0]; } }

    [Fact]
    public void CameraSwitchShowsTheNameAndActivatesOnlyTheNextWrapping()
    {
        Open("Level");
        CameraSwitch views = Find<CameraSwitch>();
        Assert.Equal("ChaseView", views.text.text);
        views.NextCamera();
        Assert.Equal("TopView", views.text.text);
        // NextCamera activates only the next view in the list and shows its name.
        Assert.Equal(new[] { false, true, false }, views.objects.Select(o => o.activeSelf));
        views.NextCamera();
        views.NextCamera();
        // Two more calls wrap from the third view back to the first.
        Assert.Equal(new[] { true, false, false }, views.objects.Select(o => o.activeSelf));
    }

    [Fact]
    public void MenuIsMadeOnceAndItsLoaderUnpausesLoadsAndOpensLinks()
    {
        Open("Level");
        SceneAndURLLoader loader = Assert.Single(Object.FindObjectsOfType<SceneAndURLLoader>());
        loader.LoadURL("https://example.org/");
        Assert.Contains("OpenURL https://example.org/", log.ToString());
        Time.timeScale = 0;
        loader.SceneLoad("Home");
        // SceneLoad sets the time scale back to 1 at once, and the new scene is active after one
        // frame.
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ClickOnTheGroundPlacesTheTargetForTheAICarAndSkyDoesNothing()
    {
        Open("Level");
        Transform target = GameObject.Find("AITarget").transform;
        Engine.Click(640, 360);
        Engine.Frame();
        Assert.Equal(1.5f, target.position.y, 3);
        // A click at the screen centre hits the ground at height 1.5. The expected z is 10 /
        // tan(20°) - 10, which is about 27.47 - 10 = 17.47.
        Assert.Equal(10 / System.Math.Tan(20 * System.Math.PI / 180) - 10, target.position.z, 3);
        Assert.True(Find<RCC_AICarController>().target == target);
        Engine.Click(640, 700);
        Engine.Frame();
        // A click on the sky hits nothing, so the target keeps its z of 17.47.
        Assert.Equal(17.47f, target.position.z, 2);
    }

    [Fact]
    public void LevelEditorPagesEightButtonsAndWraps()
    {
        Open("Roof");
        LevelEditor editor = Find<LevelEditor>();
        Assert.Equal("1/2", editor.PanelLabel.text);
        // Nine car buttons are split into pages of eight, so the second page holds only ParaCar3.
        Assert.Equal(new[] { 8, 1 }, editor.Pages.Select(p => p.transform.childCount));
        Assert.Equal("ParaCar3", editor.Pages[1].transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        editor.ShowNextPanel();
        Assert.True(editor.PanelLabel.text == "2/2" && !editor.Pages[0].activeSelf && editor.Pages[1].activeSelf);
        editor.ShowNextPanel();
        Assert.Equal("1/2", editor.PanelLabel.text);
        editor.ShowPrevPanel();
        // Paging wraps both ways: next from 2/2 goes to 1/2, and previous from 1/2 goes to 2/2.
        Assert.Equal("2/2", editor.PanelLabel.text);
    }

    [Fact]
    public void GizmosDrawWaypointsBrakeZonesAndTheStartPointInTheWorld()
    {
        Engine.LoadScene("Level");
        Engine.DrawGizmos();
        Assert.Contains("Gizmo line (0.0, 0.0, 150.0) to (0.0, 0.0, 50.0)", log.ToString());
        Assert.Contains("Gizmo cube (0.0, 0.0, 100.0) size (10.0, 2.0, 20.0) RGBA(1.000, 0.000, 0.000, 0.250)", log.ToString());
        Engine.LoadScene("Roof");
        Find<StartPoint>().transform.eulerAngles = new Vector3(0, 90, 0);
        Engine.DrawGizmos();
        // After the start point is turned 90° about y, its direction cube is drawn along +x at (7,
        // 30, 0).
        Assert.Contains("Gizmo wire sphere (0.0, 30.0, 0.0) r 45", log.ToString());
        Assert.Contains("Gizmo cube (7.0, 30.0, 0.0) size (2.0, 2.0, 15.0)", log.ToString());
    }

    [Fact]
    public void ScreenShotZoneSwapsCamerasSlowsAndShootsEachFrameUntilLeft()
    {
        Open("Level");
        ScreenShotAction shot = Find<ScreenShotAction>();
        Engine.BeginContact(Player, shot.gameObject, true);
        Assert.True(!shot.TCanvas.activeSelf && shot.CutCamera.activeSelf);
        Engine.Run(0.06f);
        // Inside the zone the time scale drops to 0.25 and a numbered PNG is written for each
        // frame.
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Pic_3.png")));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Pic_4.png")));
        Engine.EndContact(Player, shot.gameObject);
        // Leaving the zone restores the canvas, the main camera and a time scale of 1.
        Assert.True(shot.TCanvas.activeSelf && !shot.CutCamera.activeSelf && Time.timeScale == 1);
    }

    [Fact]
    public void UploaderPostsTheScreenAsPngToTheLocalServer()
    {
        // Listens on port 80 on both IPv4 and IPv6, so the uploader reaches it whichever way
        // localhost resolves.
        var listener = new TcpListener(IPAddress.IPv6Any, 80);
        listener.Server.DualMode = true;
        listener.Start();
        Task<string> server = Task.Run(() =>
        {
            using TcpClient client = listener.AcceptTcpClient();
            NetworkStream stream = client.GetStream();
            var received = new MemoryStream();
            var buffer = new byte[65536];
            while (true)
            {
                received.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                // Latin1 maps each byte to one char, so binary PNG bytes survive in the string and
                // the header offsets match byte counts.
                string text = Encoding.Latin1.GetString(received.ToArray());
                int end = text.IndexOf("\r\n\r\n");
                Match length = Regex.Match(text, "Content-Length: (\\d+)", RegexOptions.IgnoreCase);
                // Keeps reading until the headers and the full Content-Length body have arrived,
                // then replies 200 so the upload can finish.
                if (end < 0 || !length.Success || received.Length < end + 4 + int.Parse(length.Groups[1].Value)) continue;
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
                return text;
            }
        });
        try { Open("Level"); Engine.Run(0.1f); }
        finally { listener.Stop(); }
        Assert.Contains("Finished Uploading Screenshot", log.ToString());
        Assert.StartsWith("POST /cgi-bin/env.cgi?post ", server.Result);
        Assert.Contains("name=fileUpload", server.Result);
        Assert.Contains("\u0089PNG", server.Result);
    }

    [Fact]
    public void UploaderLogsTheErrorWhenNoServerAnswers()
    {
        Open("Level");
        Engine.Run(0.1f);
        Assert.DoesNotContain("Finished Uploading Screenshot", log.ToString());
        // With nothing listening, the connection error is logged and no success message is
        // written.
        Assert.Contains("refused", log.ToString());
    }

    [Fact]
    public void RangeFindsKeepOnlyObjectsStrictlyInsideTheRange()
    {
        GameObject me = new GameObject("Me");
        GameObject[] others = new[] { 5f, 10f, 15f, 20f }.Select(z => Scenes.Go("At" + z)).ToArray();
        foreach (GameObject o in others) o.transform.position = new Vector3(0, 0, float.Parse(o.name.Substring(2)));
        Vector2 range = new Vector2(5, 20);
        // The range (5, 20) excludes both ends, so only At10 and At15 qualify: At10 is nearest and
        // At15 is farthest.
        Assert.Equal("At10", Tools3WG.FindNearestRange(me, others, range).name);
        Assert.Equal("At15", Tools3WG.FindFarestRange(me, others, range).name);
        for (int i = 0; i < 20; i++) Assert.Contains(Tools3WG.FindRandomRange(me, others, range).name, new[] { "At10", "At15" });
        Assert.Null(Tools3WG.FindRandomRange(me, others, new Vector2(20, 30)));
        Assert.Null(Tools3WG.FindNearestRange(me, new GameObject[0], range));
        // In (15, 20) neither 15 nor 20 is strictly inside, so the search returns null.
        Assert.Null(Tools3WG.FindFarestRange(me, others, new Vector2(15, 20)));
    }

    [Fact]
    public void TimeFormatsPercentChildrenAndPathLength()
    {
        Assert.Equal("02:05", Tools3WG.FormatSeconds(125.7f));
        Assert.Equal("00:00", Tools3WG.FormatSeconds(0));
        // 3725.5 s is 1 h 2 min 5.5 s. The format shows minutes and seconds within the hour plus
        // milliseconds, so it prints 02:05:500 and drops the hour.
        Assert.Equal("02:05:500", Tools3WG.FormatSecondToMs(3725.5f));
        Assert.Equal("00:00:000", Tools3WG.FormatSecondToMs(-3));
        // PercentToDisplay gives the second value as a fraction of the first: 30 / 120 = 0.25.
        Assert.Equal(0.25f, Tools3WG.PercentToDisplay(120, 30));

        GameObject path = new GameObject("Path");
        foreach (float z in new[] { 0f, 30f, 70f }) Scenes.Go("Point" + z, path).transform.position = new Vector3(0, 0, z);
        List<Transform> points = Tools3WG.GetListOfChildren(path.transform);
        Assert.Equal(new[] { "Point0", "Point30", "Point70" }, points.Select(p => p.name));
        // Distances between consecutive points are summed: 30 + 40 = 70. A single point gives 0.
        Assert.Equal(70, Tools3WG.PathPointDistance(points));
        Assert.Equal(0, Tools3WG.PathPointDistance(points.Take(1).ToList()));
    }

    [Fact]
    public void CanvasHelpersFadeAndSwitchInput()
    {
        GameObject canvas = new GameObject("Canvas");
        CanvasGroup a = Scenes.Panel("A", canvas, false), b = Scenes.Panel("B", canvas, false);
        Tools3WG.ShowMeThatFuckingCanvas(a, true, 0.25f, 0.5f);
        Assert.False(a.interactable);
        // With a 0.25 delay and a 0.5 fade, the canvas is visible and interactable by 0.8.
        Engine.Run(0.8f);
        Assert.True(a.alpha == 1 && a.interactable);
        Tools3WG.HideThenShow(a, b);
        Assert.False(a.interactable);
        Engine.Run(1.2f);
        Assert.True(a.alpha == 0 && b.alpha == 1 && b.interactable);
        Tools3WG.HideMeThatFuckingCanvas(b, true);
        // Hiding disables interaction at once while the alpha is still 1, then fades to 0.
        Assert.True(b.alpha == 1 && !b.interactable);
        Engine.Run(0.8f);
        Assert.Equal(0, b.alpha);

        Tools3WG.ShowMeCanvasFromGameObject(a.gameObject, false, true);
        Assert.True(a.alpha == 1 && a.interactable);
        Engine.Run(0.05f);
        // Shown with scaling, the alpha is 1 straight away while the scale grows back to one.
        Assert.True(a.transform.localScale.x < 1);
        Engine.Run(1);
        Assert.Equal(Vector3.one, a.transform.localScale);
        Tools3WG.HideMeCanvasFromGameObject(a.gameObject, false);
        Assert.True(a.alpha == 0 && !a.interactable);
        Tools3WG.ShowThenHideCanvasGroup(b, 1);
        Engine.Run(0.6f);
        Assert.Equal(1, b.alpha);
        Engine.Run(1.6f);
        // ShowThenHideCanvasGroup shows the group, holds it for the given time, and has faded it
        // out by 2.2.
        Assert.Equal(0, b.alpha);
        Tools3WG.HideAllCg(new[] { a });
        Assert.True(a.alpha == 0 && !a.blocksRaycasts);
        Assert.True(Tools3WG.GetCanvasFromGameObject("B") == b);
        // The lookup by name finds the group on B, and a null GameObject gives null instead of
        // throwing.
        Assert.Null(Tools3WG.GetCanvasFromGameObject((GameObject)null));
    }

    [Fact]
    public void ChildLookupsAndButtonActionReplacingTheLast()
    {
        GameObject panel = new GameObject("Panel");
        Scenes.Txt("Label", panel.transform).text = "hi";
        Button ok = Scenes.Btn("Ok", panel.transform).GetComponent<Button>();
        Assert.Equal("Label", Tools3WG.FindChildFromGameObject(panel, "Label").name);
        Assert.Null(Tools3WG.FindChildFromGameObject(panel, "Missing"));
        Assert.Null(Tools3WG.FindChildFromGameObject(null, "Label"));
        Assert.Equal("hi", Tools3WG.GetTextFromChildGameObject(panel, "Label").text);
        Assert.True(Tools3WG.GetButtonFromChildGameObject(panel, "Ok") == ok);
        // Looking up an Image under Ok is expected to return null.
        Assert.Null(Tools3WG.GetImageFromChildGameObject(panel, "Ok"));

        var calls = new List<object>();
        Tools3WG.AssignButtonAction(ok, calls.Add, "first");
        Tools3WG.AssignButtonAction(ok, calls.Add, "second");
        Tools3WG.AssignButtonAction(null, calls.Add, "none");
        ok.onClick.Invoke();
        // Each AssignButtonAction replaces the button's earlier action, and a null button is
        // ignored, so one click gives only "second".
        Assert.Equal(new object[] { "second" }, calls);
    }
}
