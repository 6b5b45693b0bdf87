/*
 * Checks UndoRedoable's Set. It raises one undo/redo command per real change and passes an
 * attached child's commands up to the parent. It keeps an out-of-range value while reporting it
 * through HasErrors. The Json tests save, load and clone a value typed by interface and expect its
 * runtime type back.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.UndoRedo;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class UndoRedoableTests
{
    public class Sample : UndoRedoable
    {
        int value;
        /// <summary>
        /// Values outside 0..10 are stored anyway and only flagged as errors, as the last test
        /// shows.
        /// </summary>
        [Range(0, 10)]
        public int Value { get => value; set => Set(ref this.value, value); }

        /// <summary>
        /// Assigning a Sample here through Set links its commands to this parent, and replacing it
        /// unlinks them.
        /// </summary>
        Sample? child;
        public Sample? Child { get => child; set => Set(ref child, value); }
    }

    [Fact]
    public void PropertyChangeIsUndoneAndRedone()
    {
        var sample = new Sample();
        var commands = new List<IUndoRedoCommand>();
        sample.UndoRedoCommandCreated += (_, e) => commands.Add((IUndoRedoCommand)e.Command);

        sample.Value = 3;
        // Setting the same value again creates no command, so exactly one is recorded.
        sample.Value = 3;

        var command = Assert.Single(commands);
        // Undo restores the value from before the change, 0.
        command.Undo();
        Assert.Equal(0, sample.Value);
        command.Redo();
        Assert.Equal(3, sample.Value);
    }

    [Fact]
    public void ChildChangesReachTheParentUntilTheChildIsReplaced()
    {
        var parent = new Sample();
        var child = new Sample();
        parent.Child = child;
        var count = 0;
        parent.UndoRedoCommandCreated += (_, _) => count++;

        child.Value = 1;
        parent.Child = null;
        child.Value = 2;

        // One count comes from child.Value = 1 reaching the parent and one from parent.Child =
        // null. The change to 2 after detaching is not counted, and the earlier parent.Child =
        // child ran before subscribing.
        Assert.Equal(2, count);
    }

    [Fact]
    public void OutOfRangeValueIsStoredAndReportedAsError()
    {
        var sample = new Sample { Value = 11 };

        Assert.Equal(11, sample.Value);
        Assert.True(sample.HasErrors);
        sample.Value = 5;
        Assert.False(sample.HasErrors);
    }
}

public class JsonTests
{
    public interface IShape { }
    public class Circle : IShape { public double Radius { get; set; } }
    public class Holder { public IShape? Shape { get; set; } }

    [Fact]
    public void PolymorphicValueSurvivesSaveAndLoad()
    {
        var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        // Shape is declared as IShape, so Load can only return a Circle if the concrete type is
        // recorded in the file.
        YukkuriMovieMaker.Json.Json.Save(new Holder { Shape = new Circle { Radius = 2.5 } }, path);

        var loaded = YukkuriMovieMaker.Json.Json.Load<Holder>(path);

        Assert.Equal(2.5, Assert.IsType<Circle>(loaded!.Shape).Radius);
        File.Delete(path);
    }

    [Fact]
    public void CloneKeepsTheRuntimeTypeAndIsACopy()
    {
        IShape circle = new Circle { Radius = 1 };

        var clone = YukkuriMovieMaker.Json.Json.GetClone(circle);

        // The clone is another object of the same runtime type with the same Radius.
        Assert.NotSame(circle, clone);
        Assert.Equal(1, Assert.IsType<Circle>(clone).Radius);
    }
}
