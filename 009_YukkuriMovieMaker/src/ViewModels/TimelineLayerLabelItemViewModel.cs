/*
 * Provides the view model for one layer's label in the timeline's layer header column. Its label,
 * colour, visibility, selection and volume gauge all come from the timeline's layer settings and
 * the app's layer height through read-only reactive properties. Clicks and drags on the label
 * select layers, move the selected layers and toggle visibility or the settings popup, and each
 * such action records an undo step. Every subscription, plus the settings editor, goes into one
 * CompositeDisposable, so Dispose detaches the instance from the shared timeline and settings
 * objects.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Behaviors;

namespace YukkuriMovieMaker.ViewModels
{
    public class TimelineLayerLabelItemViewModel : Bindable, IDisposable,IFastCanvasItemsControlViewModel
    {
        public IReadOnlyReactiveProperty<string> Label { get; }
        public IReadOnlyReactiveProperty<System.Windows.Media.Color> Color { get; }

        public IReadOnlyReactiveProperty<bool> IsVisible { get; }
        public IReadOnlyReactiveProperty<bool> IsSelected { get; }

        public int Id { get; }

        /// <summary>
        /// The label sits at a fixed X of 0 with a fixed width of 80; only Top and Height follow
        /// the layer height setting.
        /// </summary>
        public double Left => 0;
        public double Top { get; private set; }
        public double Width => 80;
        public double Height { get; private set; }

        public LayerSettingEditorViewModel LayerSettingEditorViewModel { get; }

        bool isLayerSettingEditorOpen = false;

        public bool IsLayerSettingEditorOpen
        {
            get => isLayerSettingEditorOpen;
            set => Set(ref isLayerSettingEditorOpen, value);
        }
        public IReadOnlyReactiveProperty<double> VolumeHeight { get; }
        public IReadOnlyReactiveProperty<double> VolumeWidth { get; }

        public IReadOnlyReactiveProperty<bool> IsSmallVolume { get; }
        public IReadOnlyReactiveProperty<bool> IsNormalVolume { get; }

        public ICommand ToggleLayerCommand { get; }
        public ICommand TogglePopupButtonCommand { get; }
        public ICommand ToggleLayerButtonCommand { get; }

        readonly CompositeDisposable disposer = [];

        /// <summary>
        /// Drag commands are given DragBehavior parameters, and their handlers are wired in the
        /// constructor so they can share local drag state.
        /// </summary>
        public ReactiveCommand<DragBehavior.DragCommandParameter> DragStartCommand { get; } = new();

        public ReactiveCommand<DragBehavior.DragCommandParameter> DragDeltaCommand { get; } = new();

        public ReactiveCommand<DragBehavior.DragCommandParameter> DragCompleteCommand { get; } = new();

        /// <summary>
        /// IsMouseOver is combined with the local isDragged flag to drive IsMouseOverWithDrag and
        /// the hover index shared by every label.
        /// </summary>
        public ReactivePropertySlim<bool> IsMouseOver { get; } = new ReactivePropertySlim<bool>(false);
        public ReactivePropertySlim<bool> IsMouseOverWithDrag { get; } = new ReactivePropertySlim<bool>(false);

        public TimelineLayerLabelItemViewModel(Timeline timeline, int layer, UndoRedo.UndoRedoManager undoRedoManager,ReactiveProperty<int> mouseOveredLayerIndex)
        {
            LayerSettingEditorViewModel = new LayerSettingEditorViewModel(timeline, layer).AddTo(disposer);


            // ObserveProperty pushes the current value on subscribe, so Top is set right away. For
            // example, with a layer height of 40, layer 3 gets Top = 120.
            SettingsBase<YMMSettings>.Default.ObserveProperty(x => x.LayerHeight)
                .Select(x => (double)x)
                .Subscribe(value =>
                {
                    Top = value * layer;
                    OnPropertyChanged(nameof(Top));
                })
                .AddTo(disposer);

            SettingsBase<YMMSettings>.Default.ObserveProperty(x => x.LayerHeight)
                .Select(x => (double)x)
                .Subscribe(value =>
                {
                    Height = value;
                    OnPropertyChanged(nameof(Height));
                })
                .AddTo(disposer);


            // Labels is read as a whole and indexed by this layer, so this only updates when the
            // Labels property itself is raised.
            Label = timeline.LayerSettings.ObserveProperty(x => x.Labels)
                .Select(x => x[layer])
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            Color = timeline.LayerSettings.ObserveProperty(x => x.Colors)
                .Select(x => x[layer])
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Any property change on LayerSettings re-reads this layer's flag, and the current
            // value seeds the property.
            IsVisible = timeline.LayerSettings.PropertyChangedAsObservable()
                .Select(_ => timeline.LayerSettings.IsVisibles[layer])
                .ToReadOnlyReactivePropertySlim(timeline.LayerSettings.IsVisibles[layer])
                .AddTo(disposer);
            IsSelected = timeline.LayerSelection.PropertyChangedAsObservable()
                .Select(_ => timeline.LayerSelection[layer])
                .ToReadOnlyReactivePropertySlim(timeline.LayerSelection[layer])
                .AddTo(disposer);


            // isDragged is true once the current drag has actually moved a layer, and it is reset
            // at each drag start.
            var isDragged = new ReactivePropertySlim<bool>(false);
            // mouseOveredLayerIndex is shared by all labels, with -1 meaning no layer is hovered.
            // A label clears it only while it still holds this layer, so it does not wipe a value
            // that another label has set.
            Observable.CombineLatest(IsMouseOver, isDragged, (isMouseOver, isDragged) => (isMouseOver, isDragged))
                .Subscribe(pair =>
                {
                    var (isMouseOver, isDragged) = pair;
                    if (isDragged && mouseOveredLayerIndex.Value == layer)
                    {
                        IsMouseOverWithDrag.Value = false;
                        mouseOveredLayerIndex.Value = -1;
                    }
                    else if (isMouseOver)
                    {
                        IsMouseOverWithDrag.Value = true;
                        mouseOveredLayerIndex.Value = layer;
                    }
                    else if (!isMouseOver && mouseOveredLayerIndex.Value == layer)
                    {
                        IsMouseOverWithDrag.Value = false;
                        mouseOveredLayerIndex.Value = -1;
                    }
                })
                .AddTo(disposer);

            Id = layer;

            // Ctrl toggles this layer, Shift extends the selection, and otherwise this layer
            // becomes the only selected one.
            void select()
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    timeline.LayerSelection[Id] = !timeline.LayerSelection[Id];
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    if (timeline.LayerSelection.MaxSelectedLayer == -1)
                    {
                        timeline.LayerSelection[Id] = true;
                    }
                    else
                    {
                        var maxLayer = timeline.LayerSelection.MaxSelectedLayer;
                        var minLayer = timeline.LayerSelection.MinSelectedLayer;
                        // The range always covers the existing selection plus this layer and never
                        // deselects anything. With min 2 and max 5, Id 7 gives 2–7, Id 4 gives 2–5
                        // and Id 0 gives 0–5.
                        var (start, end) = minLayer <= Id
                            ? minLayer <= Id && Id <= maxLayer
                                ? (minLayer, maxLayer)
                                : (minLayer, Id)
                            : (Id, maxLayer);

                        for (var i = start; i <= end; i++)
                        {
                            timeline.LayerSelection[i] = true;
                        }
                    }
                }
                else
                {
                    timeline.LayerSelection.Clear();
                    timeline.LayerSelection[Id] = true;
                }
            }

            bool isDragging = false;

            int draggingLayer = 0;
            // Handled is set so the press does not reach other handlers. draggingLayer starts at
            // this label's layer and follows the layer as it moves.
            DragStartCommand.Subscribe(arg =>
            {
                isDragging = true;
                isDragged.Value = false;
                arg.Handled = true;
                draggingLayer = layer;
            }).AddTo(disposer);

            DragDeltaCommand.Subscribe(arg =>
            {
                if (!isDragging)
                {
                    return;
                }
                // The pointer's Y relative to this label, divided by the layer height, is a layer
                // offset. With a height of 40, a start of 10 and a delta of 75, that gives 85/40 =
                // 2.125.
                var delta = (arg.DragFrom.Y + arg.Delta.Y) / Height;

                // Positive offsets are truncated, and a negative non-integer offset is pushed one
                // further down, so -0.75 becomes -1. The lower bound keeps the move from taking
                // the lowest selected layer below 0. For example, with draggingLayer 3 and min
                // selected 1, x cannot go below 2. With nothing selected, the bound is 0.
                var x = Math.Max(Id + (int)(delta < 0 ? delta - 1 : delta), draggingLayer - (timeline.LayerSelection.MinSelectedLayer == -1 ? draggingLayer : timeline.LayerSelection.MinSelectedLayer));

                if (draggingLayer != x)
                {
                    // If the grabbed layer is not selected yet, it is selected first, using the
                    // current modifier keys.
                    if (!timeline.LayerSelection[draggingLayer])
                    {
                        select();
                    }
                    isDragged.Value = true;
                    // The move is by the difference from the last position, and draggingLayer is
                    // then updated so the next delta is applied relative to where the layer now
                    // is.
                    timeline.MoveLayer(x - draggingLayer);
                    draggingLayer = x;
                }

            }).AddTo(disposer);


            // A drag that moved something clears the selection. A press without movement acts as a
            // click: with Ctrl or Shift it selects, with nothing selected it uses the click mode,
            // and otherwise it clears the selection.
            DragCompleteCommand.Subscribe(arg =>
            {
                if (!isDragging)
                {
                    return;
                }
                if (isDragged.Value)
                {
                    timeline.LayerSelection.Clear();
                }
                else
                    if (Keyboard.Modifiers is ModifierKeys.Control or ModifierKeys.Shift)
                {
                    select();
                }
                else if (timeline.LayerSelection.MaxSelectedLayer == -1)
                {
                    if (SettingsBase<YMMSettings>.Default.GetLayerLabelClickMode() == LayerLabelClickMode.ToggleVisibility)
                    {
                        //表示／非表示設定モードの場合はポップアップを表示
                        IsLayerSettingEditorOpen = !IsLayerSettingEditorOpen;
                    }
                    else
                    {
                        //それ以外の場合はレイヤーの表示・非表示を切り替え
                        timeline.LayerSettings.IsVisibles[layer] = !timeline.LayerSettings.IsVisibles[layer];
                    }
                }
                else
                {
                    timeline.LayerSelection.Clear();
                }

                // The refresh and undo record run after every completed press, whether or not
                // anything changed.
                timeline.RefreshTimelineLengthAndMaxLayer();
                undoRedoManager.Record();
            }).AddTo(disposer);

            ToggleLayerCommand = new ActionCommand(a => true, x =>
            {
                // Only mouse button events are handled, and only for the left button while the
                // middle button is up.
                if (x is not MouseButtonEventArgs e)
                {
                    return;
                }
                if (e.ChangedButton != MouseButton.Left || e.MiddleButton != MouseButtonState.Released)
                {
                    return;
                }

                if (SettingsBase<YMMSettings>.Default.GetLayerLabelClickMode() == LayerLabelClickMode.ToggleVisibility)
                {
                    //表示／非表示設定モードの場合は表示・非表示の切り替え
                    timeline.LayerSettings.IsVisibles[layer] = !timeline.LayerSettings.IsVisibles[layer];
                }
                else
                {
                    //それ以外の場合はポップアップを表示
                    IsLayerSettingEditorOpen = !IsLayerSettingEditorOpen;
                }

                undoRedoManager.Record();
            });
            // This command only flips the popup. Its undo step is recorded when the popup closes,
            // through the observer at the end of the constructor.
            TogglePopupButtonCommand = new ActionCommand(a => true, a =>
            {
                //ポップアップトグルボタンを押した場合はポップアップを表示
                IsLayerSettingEditorOpen = !IsLayerSettingEditorOpen;
            });
            ToggleLayerButtonCommand = new ActionCommand(a => true, a =>
            {
                timeline.LayerSettings.IsVisibles[layer] = !timeline.LayerSettings.IsVisibles[layer];
                undoRedoManager.Record();
            });

            // The height shows the remainder above whole hundreds. For example, a volume of 150 at
            // a layer height of 40 gives 40 × 50/100 = 20.
            VolumeHeight = Observable.CombineLatest(
                timeline.LayerSettings.ObserveProperty(x => x.Volumes).Select(x=>x[layer]),
                SettingsBase<YMMSettings>.Default.ObserveProperty(x => x.LayerHeight),
                (volume, height) => (Volume: volume, Height: height))
                .Select(x => x.Height * (x.Volume % 100d)/100d)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // The width counts whole hundreds at 6 each, so 99 gives 0, 150 gives 6 and 250 gives
            // 12.
            VolumeWidth = timeline.LayerSettings.ObserveProperty(x => x.Volumes)
                .Select(x => x[layer])
                .Select(x => (int)(x / 100d) * 6d)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // The small and normal flags split on 100, so a volume above 100 makes both of them
            // false.
            IsSmallVolume = timeline.LayerSettings.ObserveProperty(x => x.Volumes)
                .Select(x => x[layer])
                .Select(x => x < 100)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            IsNormalVolume = timeline.LayerSettings.ObserveProperty(x => x.Volumes)
                .Select(x => x[layer])
                .Select(x => x == 100)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // Skip(1) drops the value pushed at subscription, so an undo step is recorded each
            // time the popup changes from open to closed.
            this.ObserveProperty(x => x.IsLayerSettingEditorOpen).Skip(1).Where(x => !x).Subscribe(_ =>
            {
                undoRedoManager.Record();
            }).AddTo(disposer);
        }

        /// <summary>
        /// Disposing ends every subscription and the settings editor view model, which stops the
        /// updates coming from the shared timeline and settings.
        /// </summary>
        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
