/*
 * Runs the built example program as a separate process for each test, writes one command per line
 * to its standard input, and splits its output into one chunk per command. Each chunk ends with
 * the status line from Program.Command, so r[i] is the output of the i-th command counting from 0,
 * and the shared Menu prefix fills r[0] and r[1]. The assertions check scenes, open windows, texts
 * and printed sounds or ads in those chunks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

// Each test runs the start program with its commands on standard input, as a player does.
public class GameTests
{
    /// <summary>
    /// Two commands: press Play, then wait 60 frames so the game scene has loaded.
    /// </summary>
    const string Menu = "OnPlay\nwait 1.2";

    // What the program printed for each command, its status line last.
    static string[] Play(string commands)
    {
        var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var program = Process.Start(start);
        program.StandardInput.Write(commands + "\n");
        // Closing input gives the program end of input, so its loop stops and ReadToEnd returns.
        program.StandardInput.Close();
        var chunks = new[] { "" }.ToList();
        foreach (var line in program.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            chunks[^1] += line + "\n";
            // A line starting with [ is a status line and closes the current chunk; lines the
            // command printed earlier, such as sounds, land in it first.
            if (line.StartsWith("[")) chunks.Add("");
        }
        program.WaitForExit();
        // The chunk opened after the last status line stays empty and is dropped.
        return chunks.SkipLast(1).ToArray();
    }

    static string Repeat(string commands, int times) { return string.Join("\n", Enumerable.Repeat(commands, times)); }

    static string Status(string chunk) { return chunk.TrimEnd().Split('\n').Last(); }

    [Fact]
    public void MenuButtonsOpenTheGameAtTheModeWindow()
    {
        // r[4] is OnPlay. After 45 more frames, in r[5], the menu still shows; after 15 more, in
        // r[6], the game has loaded.
        var r = Play("OnRate\nOnShare\nOnRemoveAdds\nOnRestore\nOnPlay\nwait 0.9\nwait 0.3");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.basketballgame", r[0]);
        Assert.Contains("Shares", r[1]);
        Assert.Equal("sound Menu\n[Menu]\n", r[2]);
        Assert.Equal("sound Menu\n[Menu]\n", r[3]);
        Assert.Equal("[Menu]", Status(r[5]));
        Assert.StartsWith("[BasketBallNew] UI_Mode BallLeft=0", Status(r[6]));
    }

    [Fact]
    public void EachModeShowsThePlayWindowAndOnlyUnderMinTheClock()
    {
        // Each round is Menu (two chunks), a mode button and Back, so the mode buttons land at
        // r[2], r[6], r[10] and r[14].
        var r = Play(Menu + "\nOnTutorial\nOnBack\n" + Menu + "\nOnUmissUloose\nOnBack\n" + Menu + "\nOnLivesRemain\nOnBack\n" + Menu + "\nOnUnderMin");
        Assert.EndsWith("UI_Play BallLeft=0 TimerControl=", Status(r[2]));
        Assert.EndsWith("UI_Play BallLeft=0 TimerControl=", Status(r[6]));
        Assert.EndsWith("UI_Play BallLeft=5 TimerControl=", Status(r[10]));
        Assert.EndsWith("UI_Play BallLeft=0 TimerControl=59", Status(r[14]));
    }

    [Fact]
    public void EachMissCostsALifeAndTheFifthEndsTheGame()
    {
        var r = Play(Menu + "\nOnLivesRemain\n" + Repeat("swipe 0 400\nwait 4", 5));
        // Chunks 4, 6, 8 and 10 are the waits after the first four missed swipes; the fifth miss's
        // wait is r[12].
        Assert.Equal(new[] { "4", "3", "2", "1" }, new[] { 4, 6, 8, 10 }.Select(i => Status(r[i]).Split("BallLeft=")[1].Split(' ')[0]));
        Assert.DoesNotContain("UI_GameComplete", r[10]);
        Assert.Equal("[BasketBallNew] UI_GameComplete BallLeft=0 TimerControl=", Status(r[12]));
    }

    [Fact]
    public void MissAndYouLoseEndsTheGameAtTheFirstMiss()
    {
        // After a tutorial left by Back, the mode's 20th basket ends nothing.
        var r = Play(Menu + "\nOnTutorial\nOnBack\n" + Menu + "\nOnUmissUloose\n" + Repeat("swipe 0 240\nwait 4", 20) + "\nswipe 0 400\nwait 4");
        Assert.Equal("[BasketBallNew] UI_Play BallLeft=20 TimerControl=", Status(r[46]));
        Assert.Contains("stop Music", r[48]);
        Assert.StartsWith("[BasketBallNew] UI_GameComplete", Status(r[48]));
    }

    [Fact]
    public void TheMinuteCountsDownAndEndsTheGame()
    {
        // r[3] comes 5 seconds into the minute, r[4] at 59.5 seconds, r[5] past 60, and r[6] is
        // the back key.
        var r = Play(Menu + "\nOnUnderMin\nwait 5\nwait 54.5\nwait 1\nescape");
        Assert.Matches("UI_Play BallLeft=0 TimerControl=5[45]$", Status(r[3]));
        Assert.EndsWith("UI_Play BallLeft=0 TimerControl=0", Status(r[4]));
        Assert.StartsWith("[BasketBallNew] UI_GameComplete", Status(r[5]));
        // The back key opens no pause window over the end screen.
        Assert.Equal("[BasketBallNew] UI_GameComplete BallLeft=0 TimerControl=0", Status(r[6]));
    }

    [Fact]
    public void TheTwentiethTutorialBasketShowsTheTutorialWindow()
    {
        // r[40] and r[42] are the waits after the 19th and 20th baskets; r[43] is the back key.
        var r = Play(Menu + "\nOnTutorial\n" + Repeat("swipe 0 240\nwait 4", 20) + "\nescape");
        Assert.EndsWith("UI_Play BallLeft=19 TimerControl=", Status(r[40]));
        Assert.Equal("[BasketBallNew] Tute_Window BallLeft=20 TimerControl=", Status(r[42]));
        Assert.Equal("[BasketBallNew] Tute_Window BallLeft=20 TimerControl=", Status(r[43]));
    }

    [Fact]
    public void PauseStopsTheClockOnlyWhilePlaying()
    {
        // The back key in r[2] comes before any mode is chosen. OnPause is r[4], and the 10
        // seconds of r[5] leave the clock at 59.
        var r = Play(Menu + "\nescape\nOnUnderMin\nOnPause\nwait 10\nOnContinue\nwait 1\nescape");
        Assert.StartsWith("[BasketBallNew] UI_Mode BallLeft", Status(r[2]));
        Assert.EndsWith("UI_Pause BallLeft=0 TimerControl=59", Status(r[4]));
        Assert.EndsWith("UI_Pause BallLeft=0 TimerControl=59", Status(r[5]));
        Assert.EndsWith("UI_Play BallLeft=0 TimerControl=58", Status(r[7]));
        Assert.Contains("] UI_Pause ", Status(r[8]));
    }

    [Fact]
    public void RestartGoesStraightBackIntoPlayInTheSameMode()
    {
        var r = Play(Menu + "\nOnLivesRemain\nswipe 0 400\nwait 4\nOnRestart\nwait 1\nswipe 0 400\nwait 4");
        Assert.EndsWith("UI_Play BallLeft=5 TimerControl=", Status(r[6]));
        Assert.EndsWith("UI_Play BallLeft=4 TimerControl=", Status(r[8]));
        // In a second run, the 61 second wait ends the minute, and the restart's clock shows 59 or
        // 60 one second later.
        r = Play(Menu + "\nOnUnderMin\nwait 61\nOnRestart\nwait 1");
        Assert.Matches("] UI_Play BallLeft=0 TimerControl=(59|60)$", Status(r[5]));
    }

    [Fact]
    public void MenuForgetsTheModeAndBackStopsTheMusic()
    {
        var r = Play(Menu + "\nOnLivesRemain\nOnMenu\n" + Menu + "\nOnBack");
        Assert.Equal("[Menu]", Status(r[3]));
        Assert.StartsWith("[BasketBallNew] UI_Mode BallLeft=0 ", Status(r[5]));
        Assert.Equal("stop Music\n[Menu]\n", r[6]);
    }

    [Fact]
    public void TheSecondGameEndShowsAnAd()
    {
        var r = Play(Menu + "\nOnUmissUloose\nswipe 0 400\nwait 4\nOnRestart\nwait 1\nswipe 0 400\nwait 4");
        Assert.Contains("UI_GameComplete", r[4]);
        Assert.DoesNotContain("ad shown", r[4]);
        Assert.Contains("UI_GameComplete", r[8]);
        Assert.Contains("ad shown", r[8]);
    }

    [Fact]
    public void SwipeRules()
    {
        var lives = Menu + "\nOnLivesRemain\n";
        var r = Play(lives + "swipe 0 20\nwait 3\nswipe 200 240\nwait 4");
        Assert.DoesNotContain("Shootballl", r[3] + r[4]);
        Assert.EndsWith("UI_Play BallLeft=4 TimerControl=", Status(r[6]));
        Assert.DoesNotContain("sound Hit", r[5] + r[6]);
        // Held past a second, the swipe shoots while the finger is still down, with the power it has then.
        r = Play(lives + "swipe 0 240 2\nwait 4");
        Assert.Contains("Shootballl", r[3]);
        Assert.DoesNotContain("sound Hit", r[4]);
        Assert.EndsWith("UI_Play BallLeft=4 TimerControl=", Status(r[4]));
        r = Play(lives + "swipe 0 400\nwait 1\nswipe 0 240\nwait 4");
        Assert.DoesNotContain("Shootballl", r[5]);
        Assert.EndsWith("UI_Play BallLeft=4 TimerControl=", Status(r[6]));
    }

    [Fact]
    public void ABasketCostsNoLifeAndAReusedBallStillDoes()
    {
        // Three swipe-and-wait pairs: a basket by r[4], then two misses ending in r[8].
        var r = Play(Menu + "\nOnLivesRemain\nswipe 0 240\nwait 4\nswipe 0 400\nwait 4\nswipe 0 400\nwait 4");
        Assert.Contains("sound Hit", r[4]);
        Assert.EndsWith("UI_Play BallLeft=5 TimerControl=", Status(r[4]));
        Assert.EndsWith("UI_Play BallLeft=3 TimerControl=", Status(r[8]));
    }
}
