/*
 * Tests the hint system. A hint is typed letter by letter in upper case, wrapped into lines
 * shorter than 36 characters and followed by a '_' cursor. A level-name suffix selects its own
 * hint, and hints asked for while another runs wait and then show in the phone border.
 * HintsTrigger shows its hint once per vehicle until a restart. Skip ends the current line at once
 * and Skip All ends the hint. The dimmer follows the border, and missing hints are logged to the
 * console. Alpha reads the dimmer material's opacity.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Hints;
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Settings;

public class HintsTests
{
    static float Alpha(DemoScene scene)
    {
        return scene.dimmer.GetComponent<Renderer>().material.color.a;
    }

    [Fact]
    public void LevelLoadHintIsTypedUpperCaseAndWrappedThenTheGameStartHintFollows()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        // After one second only part of the sentence has been typed, so the check is a prefix.
        EngineHost.Run(1f);
        Assert.StartsWith("DRIVE T", scene.border.borderText.shownText);
        Assert.Equal(Vector3.one, scene.border.border.transform.localScale);

        EngineHost.Run(3f);
        // The trailing '_' cursor is cut off first; joining the lines with spaces rebuilds the
        // sentence, which shows that wrapping only turns spaces into line breaks.
        string[] lines = scene.border.borderText.shownText.TrimEnd('_').Split('\n');
        Assert.True(lines.Length > 1 && lines.All(l => l.Length < 36));
        Assert.Equal("DRIVE THROUGH THE GREEN GATES AND PARK AT THE FINISH", string.Join(" ", lines));

        scene.RunHints();
        Assert.Equal("MIND THE LANDMARKS_", scene.border.borderText.shownText);
        // Once the hints have run, the border holds the next hint's full text but is scaled to
        // zero, so it is closed while the text remains.
        Assert.Equal(Vector3.zero, scene.border.border.transform.localScale);
        // Starting the game brings its own hint, "GO!".
        GameManager.Instance.StartGame();
        scene.RunHints();
        Assert.Equal("GO!_", scene.border.borderText.shownText);
    }

    [Fact]
    public void LevelSuffixSelectsTheStepAndQueuedHintsFollowInTheirBorders()
    {
        var scene = DemoScene.Build(new LevelSettings { LevelName = "level01a" });
        // Under the name level01a, the suffix picks the step-one hint instead of the plain level01
        // hint.
        DemoScene.AddLevel("level01a", 1);
        GameManager.Instance.LoadLevel();
        scene.RunHints();
        Assert.Equal("STEP ONE: REVERSE IN_", scene.border.borderText.shownText);

        Settings.GameSettings.Instance.levelSettings.LevelName = "level01";
        GameManager.Instance.LoadLevel();
        // ShowHint(5) is asked for while the load hint is still typing: the main border keeps
        // typing and the phone border stays unset until the hints run on.
        scene.hints.ShowHint(5);
        EngineHost.Run(1f);
        Assert.StartsWith("DRIVE", scene.border.borderText.shownText);
        Assert.Null(scene.phoneBorder.borderText.shownText);
        scene.RunHints();
        Assert.Equal("A LANDMARK IS TO\nYOUR RIGHT_", scene.phoneBorder.borderText.shownText);
    }

    [Fact]
    public void HintTriggerShowsItsHintOnceForTheVehicleUntilARestart()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        scene.RunHints();
        var cone = new GameObject("Cone");
        cone.AddComponent<SphereCollider>();
        cone.transform.position = new Vector3(0, 0, 10);
        EngineHost.Frame();
        // A plain collider with no HintsTrigger starts no hint.
        Assert.False(scene.hints.showHintIsRunning);

        DemoScene.DriveTo(new Vector3(0, 0, 10));
        scene.RunHints();
        Assert.Equal("A LANDMARK IS TO\nYOUR RIGHT_", scene.phoneBorder.borderText.shownText);
        // Exactly one icon is active, the phone icon, and it is placed at the border's right
        // anchor.
        var phoneIcon = scene.phoneBorder.icons.Single(i => i.icon.activeSelf);
        Assert.Equal(LevelHint.HintType.Icon_Phone, phoneIcon.hintType);
        Assert.Equal(scene.phoneBorder.right.position, phoneIcon.icon.transform.position);

        DemoScene.DriveTo(Vector3.zero);
        // Leaving and re-entering the trigger does not show the hint again; only the restart below
        // re-arms it.
        DemoScene.DriveTo(new Vector3(0, 0, 10));
        Assert.False(scene.hints.showHintIsRunning);

        GameManager.Instance.RestartLevel();
        scene.RunHints();
        DemoScene.DriveTo(new Vector3(0, 0, 10));
        Assert.True(scene.hints.showHintIsRunning);

        var trigger = (HintsTrigger)UnityEngine.Object.FindObjectOfType(typeof(HintsTrigger));
        trigger.GetComponent<SphereCollider>().radius = 4.5f;
        var copy = new GameObject("Copy").AddComponent<HintsTrigger>();
        // Saving and loading the element parameters carries over both the hint number 5 and the
        // collider radius 4.5.
        copy.LoadElementParameters(trigger.SaveElementParameters());
        Assert.Equal(5, copy.hintNumber);
        Assert.Equal(4.5f, copy.GetComponent<SphereCollider>().radius);
    }

    [Fact]
    public void SkipEndsTheLineWithoutPauseAndSkipAllEndsTheHint()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        EngineHost.Run(1f);
        EngineHost.Click(scene.border.buttonSkip.gameObject);
        EngineHost.Frame();
        // Skip ends the first line at once, and the next line starts with no pause: after one
        // frame "M" has been typed.
        Assert.Equal("M_", scene.border.borderText.shownText);

        EngineHost.Click(scene.border.buttonSkipAll.gameObject);
        EngineHost.Frame();
        // Skip All stops the hint entirely: the text freezes at "M_" and the border closes.
        Assert.False(scene.hints.showHintIsRunning);
        EngineHost.Run(1f);
        Assert.Equal("M_", scene.border.borderText.shownText);
        Assert.Equal(Vector3.zero, scene.border.border.transform.localScale);
    }

    [Fact]
    public void DimmerDimsWhileTheBorderIsOpenAndComesBackAfterAMenu()
    {
        var scene = DemoScene.Build();
        GameManager.Instance.LoadLevel();
        EngineHost.Run(1f);
        // While the border is open, the dimmer's alpha is 0.6, and it comes back to 0.6 after a
        // menu opens and closes.
        Assert.Equal(0.6f, Alpha(scene), 3);

        MenuManager.Instance.OpenMenu(scene.menu);
        MenuManager.Instance.CloseMenu(scene.menu);
        EngineHost.Run(1f);
        Assert.Equal(0.6f, Alpha(scene), 3);

        scene.RunHints();
        EngineHost.Run(1f);
        // Once the hints are over, the alpha is 0 and a menu does not bring it back.
        Assert.Equal(0f, Alpha(scene));
        MenuManager.Instance.OpenMenu(scene.menu);
        MenuManager.Instance.CloseMenu(scene.menu);
        EngineHost.Run(1f);
        Assert.Equal(0f, Alpha(scene));
    }

    [Fact]
    public void MissingHintsAreLoggedAndNothingIsShown()
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // The console is redirected to capture the log messages and is restored in finally, so a
        // failed assert does not leave it redirected.
        Console.SetOut(log);
        try
        {
            var scene = DemoScene.Build(new LevelSettings { GameMode = GameMode.Challenge });
            GameManager.Instance.LoadLevel();
            EngineHost.Run(1f);
            Assert.False(scene.hints.showHintIsRunning);

            scene = DemoScene.Build(new LevelSettings { LevelName = "level02" });
            GameManager.Instance.LoadLevel();
            EngineHost.Run(1f);
            Assert.False(scene.hints.showHintIsRunning);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Warning: No level hints for current game mode!", log.ToString());
        // Splitting the log on the error text gives one more piece than the number of times it
        // appears, so two errors across both builds give three pieces.
        Assert.Equal(2, log.ToString().Split("Error: No hints defined for this level").Length - 1);
    }
}
