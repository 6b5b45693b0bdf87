/*
 * Tests UndoRedoManager with a small UndoRedoable document subscribed to it. Property changes
 * collect until Record closes them into one step. UndoAsync and RedoAsync move through the steps,
 * Capacity limits how many are kept, and HistoryChanged reports changes to the history.
 */
using YukkuriMovieMaker.UndoRedo;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class UndoRedoManagerTests
{
    public class Doc : UndoRedoable
    {
        int value;
        /// <summary>
        /// The value is assigned through Set rather than the field, so the subscribed manager sees
        /// the change and can undo it.
        /// </summary>
        public int Value { get => value; set => Set(ref this.value, value); }

        string text = "";
        public string Text { get => text; set => Set(ref text, value); }
    }

    static (UndoRedoManager manager, Doc doc) Create(int capacity = 100)
    {
        var doc = new Doc();
        var manager = new UndoRedoManager { Capacity = capacity };
        manager.Subscribe(doc);
        return (manager, doc);
    }

    [Fact]
    public async Task OneRecordIsOneStepAndRedoGoesForwardAgain()
    {
        var (manager, doc) = Create();
        doc.Value = 1;
        doc.Value = 2;
        doc.Text = "a";
        // Three changes followed by one Record make a single step, which one undo reverses to the
        // starting 0 and "".
        manager.Record();

        await manager.UndoAsync();
        Assert.Equal(0, doc.Value);
        Assert.Equal("", doc.Text);
        Assert.False(manager.IsUndoable);
        Assert.True(manager.IsRedoable);

        await manager.RedoAsync();
        Assert.Equal(2, doc.Value);
        Assert.Equal("a", doc.Text);
        Assert.False(manager.IsRedoable);
    }

    [Fact]
    public async Task HistoryKeepsOnlyCapacityStepsAndDropsTheOldest()
    {
        // Three steps with capacity 2 drop the oldest step (0 to 1), so two undos stop at 1.
        var (manager, doc) = Create(capacity: 2);
        for (var i = 1; i <= 3; i++)
        {
            doc.Value = i;
            manager.Record();
        }

        await manager.UndoAsync();
        await manager.UndoAsync();
        Assert.False(manager.IsUndoable);
        Assert.Equal(1, doc.Value);

        // Nothing left: a further undo changes nothing.
        await manager.UndoAsync();
        Assert.Equal(1, doc.Value);
    }

    [Fact]
    public async Task LoweringCapacityTrimsHistoryAndANewStepClearsRedo()
    {
        var (manager, doc) = Create();
        for (var i = 1; i <= 4; i++)
        {
            doc.Value = i;
            manager.Record();
        }
        // Lowering the capacity keeps only the latest step (3 to 4), so a single undo gives 3.
        manager.Capacity = 1;
        await manager.UndoAsync();
        Assert.Equal(3, doc.Value);
        Assert.False(manager.IsUndoable);

        doc.Value = 10;
        // Recording after an undo discards the step that could have been redone.
        manager.Record();
        Assert.False(manager.IsRedoable);
    }

    [Fact]
    public void RecordWithoutChangesAddsNoStepAndClearEmptiesHistory()
    {
        var (manager, doc) = Create();
        var changed = 0;
        manager.HistoryChanged += (_, _) => changed++;

        // A Record with no pending changes adds no step and raises no HistoryChanged.
        manager.Record();
        Assert.False(manager.IsUndoable);
        Assert.Equal(0, changed);

        doc.Value = 5;
        manager.Record();
        Assert.True(manager.IsUndoable);
        manager.Clear();
        Assert.False(manager.IsUndoable);
        Assert.False(manager.IsRedoable);
        // The count of 2 is one event for the recorded step and one for Clear.
        Assert.Equal(2, changed);
    }
}
