/*
 * Runs LogoScene and TitleScene through SceneTransition and the start-up manager, and checks what
 * the player sees in 0.2 s windows around each expected moment. The checks cover login text, the
 * active scene's name, the fade objects and the title's values. The sign-in outcome is chosen
 * through PlayGamesPlatform.SignInSucceeds. The chosen stage is read back both from the save and
 * from ObscuredPrefs. The last test builds a bare object to time DestroyOverTime on its own.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Start-up sign-in, scene transitions and timed destroy.</summary>
public class LogoSceneTests : SceneTest
{
    static string Scene => SceneManager.GetActiveScene().name;
    static SceneTransition Transition => Get<SceneTransition>("SceneTransition");

    [Fact]
    public void GuestSignInShowsAtTwoAndAHalfSecondsThenLoadingThenTheTitleOnAFreshSave()
    {
        // Cleared first, so the assert after loading shows that LogoScene itself sets it.
        LogoSceneGM.firstLogin = false;
        Host.Load("LogoScene");
        Assert.True(LogoSceneGM.firstLogin);
        // The login text stays empty until 2.4 to 2.6 s and shows the guest result until 3.9 to
        // 4.1 s. Then it reads Loading..., and the title opens between 5.9 and 6.1 s.
        Engine.Run(2.4f);
        Assert.Equal("", TextOf("Login Text"));
        Engine.Run(0.2f);
        Assert.Equal("Guest Mode Logged in", TextOf("Login Text"));
        Engine.Run(1.3f);
        Assert.Equal("Guest Mode Logged in", TextOf("Login Text"));
        Engine.Run(0.2f);
        Assert.Equal("Loading...", TextOf("Login Text"));
        Engine.Run(1.8f);
        Assert.Equal("LogoScene", Scene);
        Engine.Run(0.2f);
        Assert.Equal("TitleScene", Scene);
        // Values an untouched save shows on the title.
        Assert.Equal("0", TextOf("Coin"));
        Assert.Equal("0", TextOf("Gem"));
        Assert.Equal("Strength  :  10", TextOf("Strength Stat"));
        Assert.Equal("Death : 0", TextOf("Total Death"));
    }

    [Fact]
    public void WithSignInOnTheLogoSaysGooglePlayAndTheUserIsSignedIn()
    {
        // Sign-in succeeds, so the logo names Google Play and Social's local user is
        // authenticated.
        PlayGamesPlatform.SignInSucceeds = true;
        Host.Load("LogoScene");
        Engine.Run(2.6f);
        Assert.Equal("Google Play  Logged in", TextOf("Login Text"));
        Assert.True(Social.localUser.authenticated);
        Engine.Run(3.6f);
        Assert.Equal("TitleScene", Scene);
    }

    [Fact]
    public void FadeInHidesAfterTwoSecondsAndFadeOutAndFadeInShowTheirObjects()
    {
        Host.Load("LogoScene");
        // fadeIn shows on load and hides between 1.9 and 2.1 s.
        SceneTransition t = Transition;
        Assert.True(t.fadeIn.activeSelf);
        Assert.False(t.fadeOut.activeSelf);
        Engine.Run(1.9f);
        Assert.True(t.fadeIn.activeSelf);
        Engine.Run(0.2f);
        Assert.False(t.fadeIn.activeSelf);
        // Each call shows its own object, and FadeIn after FadeOut leaves both shown.
        t.FadeOut();
        t.FadeIn();
        Assert.True(t.fadeOut.activeSelf);
        Assert.True(t.fadeIn.activeSelf);
    }

    [Fact]
    public void TitleLogoAndGameHandlersOpenTheirSceneAfterWaitingTime()
    {
        WriteSave(d => d.currentStage = 1);
        Host.Load("TitleScene");
        SceneTransition first = Transition;
        // Both flags are set so the next asserts prove that TitleScene() clears them at once,
        // before any wait.
        PlayerHealth.hitable = PlayerMovement.controllerActive = true;
        first.TitleScene();
        Assert.False(PlayerHealth.hitable);
        Assert.False(PlayerMovement.controllerActive);
        Engine.Run(0.9f);
        // The same SceneTransition remains for 0.9 s. By 1.1 s the scene has reloaded and a new
        // instance answers to the name.
        Assert.Same(first, Transition);
        Engine.Run(0.2f);
        Assert.NotSame(first, Transition);
        Assert.Equal("TitleScene", Scene);

        Assert.True(Host.Tap("Back To Logo"));
        Engine.Run(0.9f);
        Assert.Equal("TitleScene", Scene);
        Engine.Run(0.2f);
        Assert.Equal("LogoScene", Scene);

        // GameScene() opens its scene within 1.1 s as well.
        Transition.GameScene();
        Engine.Run(1.1f);
        Assert.Equal("GameScene", Scene);
    }

    // SceneTransition waits on real time: at timeScale 0 a wait on scaled time would never end.
    [Fact]
    public void ATransitionStartedWhilePausedStillOpensItsSceneWithTimeRunning()
    {
        Host.Load("TitleScene");
        Time.timeScale = 0f;
        Assert.True(Host.Tap("Back To Logo"));
        Engine.Run(1.2f);
        Assert.Equal("LogoScene", Scene);
        // The scene opens with the time scale back at 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SelectStage2SavesItOpensBlueGolemOnIsland2AndASecondSelectIsIgnored()
    {
        Host.Load("TitleScene");
        Transition.SelectStage(2);
        // The second call comes while the first is pending and leaves the saved stage at 2.
        Transition.SelectStage(3);
        Assert.Equal(2, ReadSave().currentStage);
        Assert.Equal(2, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Stage"));
        Engine.Run(1.1f);
        Assert.Equal("GameScene", Scene);
        Assert.Equal(2, Get<GameSceneGM>("GameSceneGM").currentStage);
        // Stage 2 builds Island 2 only and names the Blue Golem.
        Assert.NotNull(GameObject.Find("Island 2"));
        Assert.Null(GameObject.Find("Island 1"));
        Assert.Equal("Blue Golem", TextOf("Enemy Name"));
    }

    [Fact]
    public void DestroyOverTimeKeepsTheObjectUntilItsTimeThenDestroysIt()
    {
        GameObject effect = null;
        Engine.Build(() =>
        {
            effect = new GameObject("Effect");
            effect.AddComponent<DestroyOverTime>().destroyTime = 1.5f;
        });
        // With destroyTime 1.5 the object is present at 1.4 s and destroyed by 1.6 s.
        Engine.Run(1.4f);
        Assert.False(effect == null);
        Engine.Run(0.2f);
        Assert.True(effect == null);
    }
}
