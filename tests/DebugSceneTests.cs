/*
 * Starts each debug scene through GameHarness and drives it by clicking buttons by name and typing
 * into input fields. It then checks animator states, the camera, the text on screen and the audio
 * log. Find looks up a component by object name among all objects and fails unless exactly one
 * matches; InState reads layer 0 of the named animator.
 */
using System.Linq;
using CriWare;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Fensalix.Tests;

/// <summary>The debug scenes, driven by their on-screen buttons and fields.</summary>
public class DebugSceneTests
{
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().Single(c => c.name == name);
    static bool InState(string animator, string state) => Find<Animator>(animator).GetCurrentAnimatorStateInfo(0).IsName(state);

    [Fact]
    public void CoffeeMotionButtonsPlayTheMasterPropsAndCamera()
    {
        using var game = new GameHarness("CoffeeMotionTest");
        game.Click("DripStart", 0.1f);
        Assert.True(InState("Master", "DripStart"));
        Assert.Contains("Mill: ground coffee", game.Screen);
        // Six seconds after DripStart, the mill has emptied into the dripper.
        game.Run(6f);
        Assert.Contains("Mill: empty\nDripper: coffee powder", game.Screen);

        game.Click("Pour", 0.1f);
        Assert.True(InState("PaperFilter", "CupFill"));
        // Elapsed times add up from the Pour click: the field of view is between 40 and 50 at 1.0
        // s, 35 at 1.6 s and 53.6 at 4.6 s.
        game.Run(0.9f);
        Assert.InRange(Find<Camera>("Camera").fieldOfView, 40f, 50f);
        game.Run(0.6f);
        Assert.Equal(35f, Find<Camera>("Camera").fieldOfView, 2);
        game.Run(3f);
        Assert.Equal(53.6f, Find<Camera>("Camera").fieldOfView, 2);
        Assert.Contains("Cup: coffee", game.Screen);

        game.Click("RotateMill", 4.2f);
        // After 4.2 s, the mill's motion time parameter has reached 1 or more.
        Assert.True(Find<Animator>("Mill").GetFloat("MillRotationMotionTime") >= 1f);
    }

    [Theory]
    [InlineData("x", "0")]
    [InlineData("7", "2")]
    [InlineData("-3", "0")]
    [InlineData("1", "1")]
    public void CanisterChoiceClampsItsFieldToTheCanisters(string typed, string used)
    {
        using var game = new GameHarness("CoffeeMotionTest");
        // Text that is not a number gives 0, and numbers are clamped so that 7 becomes 2 and -3
        // becomes 0. The field is then rewritten with the index used.
        Find<InputField>("CanisterIndex").text = typed;
        game.Click("CanisterChoice", 0.1f);
        Assert.Equal(used, Find<InputField>("CanisterIndex").text);
        // The animator named with the used index must be in the CanisterChoice state, as must the
        // master's animator.
        Assert.True(InState("Canister" + used, "CanisterChoice"));
        Assert.True(InState("Master", "CanisterChoice"));
    }

    [Fact]
    public void AnimalsMotionHidesItsConsoleWhileACardMovesAndReadsEmptyFieldsAsZero()
    {
        using var game = new GameHarness("AnimalsMotionTest");
        Find<InputField>("ChangeCardHandIndex").text = "2";
        game.Click("ChangeCard", 0.1f);
        // The button line disappears 0.1 s after the click and returns 0.5 s later, with the empty
        // field index shown as 0.
        Assert.DoesNotContain("[ChangeCard]", game.Screen);
        game.Run(0.5f);
        Assert.Contains("ChangeCardHandIndex:\n2\nChangeCardFieldIndex:\n0\n[ChangeCard]", game.Screen);
    }

    [Fact]
    public void RecollectionSelectTestOpensTheSelectMenu()
    {
        using var game = new GameHarness("RecollectionSelectTest");
        Assert.Equal("思い出す日を選ぶ", game.Screen);
    }

    [Fact]
    public void SoundTestAndCriPlayerPlayAndStopTheirCues()
    {
        using var game = new GameHarness("SoundTest");
        game.Click("Play");
        game.Click("Stop");
        Find<InputField>("CueId").text = "FxUiCancel01";
        Find<Slider>("Volume").value = 0.25f;
        game.Click("CriPlay");
        game.Click("CriStop");
        // Only log lines containing " cue " are compared, in order. SoundTest plays its fixed cue,
        // while the Cri player plays the typed cue id.
        Assert.Equal(new[] { "[audio] play cue Se/FxUiDecide01 on SoundTestSource", "[audio] stop cue Se/FxUiDecide01 on SoundTestSource",
            "[audio] play cue /FxUiCancel01 on CriPlayerSource", "[audio] stop cue /FxUiCancel01 on CriPlayerSource" }, game.Log.Where(l => l.Contains(" cue ")));
        // The slider's value must have reached the source's volume.
        Assert.Equal(0.25f, Find<CriAtomSource>("CriPlayerSource").volume);
    }

    [Theory]
    [InlineData("CustomerMotionTest", true)]
    [InlineData("BrewAnimationTest", true)]
    [InlineData("FacialMotionTest", true)]
    [InlineData("TalkTestSceneStarter", true)]
    [InlineData("CoffeeTest", true)]
    [InlineData("CoffeeUiTest", true)]
    [InlineData("AnimalsUiTest", true)]
    [InlineData("BoardGameTest", true)]
    [InlineData("SystemTest", false)]
    public void TheOtherDebugScenesStartAndTheCafeOnesLoadTheCafe(string scene, bool loadsCafe)
    {
        using var game = new GameHarness(scene);
        game.Run(1f);
        // After one second of running, SystemTest is the only scene expected to have no BgManager.
        Assert.Equal(loadsCafe, Object.FindObjectsOfType<Bg.BgManager>().Any());
    }
}
