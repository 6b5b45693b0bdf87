/*
 * Tests how an Animation joined to a KeyFrames list through SetKeyFrames reacts when frames are
 * inserted, removed, trimmed or spread. Inserting, removing and trimming frames change the
 * animation's Values, and GetValue interpolates within each segment. Linear builds the shared
 * starting point.
 */
using YukkuriMovieMaker.Commons;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>Animations and key frames, as an item's Animation joins its KeyFrames.</summary>
public class KeyFrameAnimationTests
{
    /// <summary>A linear animation from 0 to 100 over 100 frames at 30 fps, joined to a KeyFrames list.</summary>
    private static (Animation animation, KeyFrames keyFrames) Linear()
    {
        // The tests expect Values to start as [0, 100], where 0 comes from the first constructor
        // argument and 100 from To.
        var animation = new Animation(0, -1000, 1000) { AnimationType = AnimationType.直線移動 };
#pragma warning disable CS0618
        // CS0618 is the warning for a member marked obsolete, and To is still set directly here.
        animation.To = 100;
#pragma warning restore CS0618
        // These 100 frames at 30 fps match the arguments later passed to GetValue.
        animation.SetAnimationParameters(100, 30);
        var keyFrames = new KeyFrames();
        animation.SetKeyFrames(keyFrames);
        return (animation, keyFrames);
    }

    [Fact]
    public void InsertedKeyFrame_TakesTheCurrentValueAndSplitsTheAnimationIntoSegments()
    {
        var (animation, keyFrames) = Linear();
        // The inserted value is the animation's value at frame 50, which is 50 on the 0 to 100
        // line.
        keyFrames.Insert(50);
        Assert.Equal([0d, 50d, 100d], animation.Values.Select(v => v.Value));
        Assert.Equal(75, animation.GetValue(75, 100, 30), 6);

        animation.Values[1].Value = 80;
        Assert.Equal(3, animation.ActiveValues.Count());
        // Frame 25 lies halfway through the segment from 0 to 80, giving 40. Frame 75 lies halfway
        // from 80 to 100, giving 90.
        Assert.Equal(40, animation.GetValue(25, 100, 30), 6);
        Assert.Equal(80, animation.GetValue(50, 100, 30), 6);
        Assert.Equal(90, animation.GetValue(75, 100, 30), 6);
    }

    [Fact]
    public void RemovesLeft_ShiftsTheFramesAndStartsFromTheValueAtTheCut()
    {
        var (animation, keyFrames) = Linear();
        keyFrames.Insert(50);
        // Cutting 20 frames moves the key frame from 50 to 30, and the first value becomes 20, the
        // value at frame 20.
        keyFrames.RemovesLeft(20);

        Assert.Equal([30], keyFrames.Frames);
        Assert.Equal([20d, 50d, 100d], animation.Values.Select(v => v.Value));
    }

    [Fact]
    public void RemovedKeyFrame_DropsItsValue()
    {
        var (animation, keyFrames) = Linear();
        keyFrames.Insert(50);
        keyFrames.Remove(50);

        Assert.Empty(keyFrames.Frames);
        Assert.Equal([0d, 100d], animation.Values.Select(v => v.Value));
    }

    [Fact]
    public void Distribute_SpreadsFramesEvenlyWithoutPassingANeighbour()
    {
        var keyFrames = new KeyFrames();
        foreach (var f in new[] { 1, 2, 90 }) keyFrames.Insert(f);
        // With 100 frames and three key frames, the expected positions are 100 * k / 4, which
        // gives 25, 50 and 75.
        keyFrames.Distribute(100);

        Assert.Equal([25, 50, 75], keyFrames.Frames);
    }

    [Fact]
    public void KeyFrameValues_AreIgnoredByTypesWithoutKeyFrames()
    {
        var (animation, keyFrames) = Linear();
        // With type なし, the insert adds no value and GetValue returns the first value even at
        // frame 75.
        animation.AnimationType = AnimationType.なし;
        keyFrames.Insert(50);

        Assert.Equal(2, animation.Values.Count);
        Assert.Equal(0, animation.GetValue(75, 100, 30), 6);
    }
}
