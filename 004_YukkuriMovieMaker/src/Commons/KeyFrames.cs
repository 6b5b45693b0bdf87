/*
 * Holds keyframe frame numbers as an immutable list that is replaced on each edit rather than
 * mutated. Every edit raises KeyFramesChanging before the swap and KeyFramesChanged after it,
 * passing an action, a frame, and an index or count. Insert keeps the list ascending; SetFrame
 * relies on its caller for that, and Distribute spreads frames evenly without letting one pass a
 * neighbour.
 */
using System.Collections.Immutable;
using Newtonsoft.Json;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Commons
{
    public class KeyFrames : UndoRedoable
    {
        private ImmutableList<int> frames = [];

        /// <summary>
        /// JsonProperty lets Newtonsoft.Json restore the list through the private setter.
        /// </summary>
        [JsonProperty]
        public ImmutableList<int> Frames
        {
            get => frames;
            private set => Set(ref frames, value);
        }

        public int Count => Frames.Count;

        /// <summary>
        /// These are plain delegate fields, not events; JsonIgnore keeps them out of serialized
        /// data.
        /// </summary>
        [JsonIgnore]
        public EventHandler<KeyFramesChangedEventArgs>? KeyFramesChanging;
        [JsonIgnore]
        public EventHandler<KeyFramesChangedEventArgs>? KeyFramesChanged;

        /// <summary>
        /// 指定フレームのキーフレームを追加
        /// </summary>
        /// <param name="frame">フレーム番号</param>
        /// <returns>KeyFramesでのインデックス</returns>
        public int Insert(int frame)
        {
            // The insertion point is the count of frames below frame. For example, [10, 20, 30]
            // with frame 20 gives index 1, so the new 20 lands before the existing one; duplicates
            // are allowed.
            var index = Frames.TakeWhile(x => x < frame).Count();
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Add, frame, index));
            Frames = Frames.Insert(index, frame);
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Add, frame, index));
            return index;
        }
        public void SetFrame(int index, int frame)
        {
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Replace, frame, index));
            // Nothing is re-sorted, so the caller must keep the new frame between its neighbours
            // to preserve ascending order.
            Frames = Frames.SetItem(index, frame);
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Replace, frame, index));
        }
        /// <summary>
        /// 指定の番号のキーフレームを削除
        /// </summary>
        /// <param name="index">キーフレームの番号</param>
        public void RemoveAt(int index)
        {
            // The frame is read first so that both events can report which frame was removed.
            var frame = Frames[index];
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Remove, frame, index));
            Frames = Frames.RemoveAt(index);
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Remove, frame, index));
        }
        /// <summary>
        /// 指定フレームのキーフレームを削除
        /// </summary>
        /// <param name="frame">フレーム番号</param>
        public void Remove(int frame)
        {
            var index = Frames.IndexOf(frame);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }
        /// <summary>
        /// 指定フレームより前のキーフレームを削除
        /// </summary>
        /// <param name="frame">フレーム番号</param>
        public void RemovesLeft(int frame)
        {
            // Drops frames at or before frame and shifts the rest so that frame becomes 0. For
            // example, [10, 20, 30] with frame 20 yields [10], and the event's third argument is
            // the removed count, 2, not an index.
            var newframes = Frames.Where(x => frame < x).Select(x => x - frame).ToImmutableList();
            var count = Frames.Count - newframes.Count;
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.RemovesLeft, frame, count));
            Frames = newframes;
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.RemovesLeft, frame, count));
        }
        /// <summary>
        /// 指定フレームより後のキーフレームを削除
        /// </summary>
        /// <param name="frame">フレーム番号</param>
        public void RemovesRight(int frame)
        {
            // Unlike RemovesLeft, the remaining frames keep their numbers.
            var newframes = Frames.Where(x => x < frame).ToImmutableList();
            var count = Frames.Count - newframes.Count;
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.RemovesRight, frame, count));
            Frames = newframes;
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.RemovesRight, frame, count));
        }
        public void Clear()
        {
            KeyFramesChanging?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Clear, 0, Frames.Count));
            Frames = [];
            // Changing carries the old count, but Changed is built after the reset and carries 0.
            KeyFramesChanged?.Invoke(this, new KeyFramesChangedEventArgs(KeyFramesChangedAction.Clear, 0, Frames.Count));
        }
        public void CopyFrom(KeyFrames keyFrames)
        {
            // Removes from the end so that earlier indexes stay valid, raising one Remove pair per
            // frame. A null source therefore just clears the list.
            for (int i = Frames.Count - 1; i >= 0; i--)
            {
                RemoveAt(i);
            }
            if (keyFrames == null) return;
            foreach (int keyFrame in keyFrames.Frames)
            {
                Insert(keyFrame);
            }
        }
        /// <summary>
        /// 均等割り当て
        /// </summary>
        /// <param name="length">フレームの長さ</param>
        public void Distribute(int length)
        {
            // The targets split length into pitch + 1 equal gaps: 3 frames over length 100 give
            // 25, 50 and 75 by integer division.
            int pitch = Frames.Count;
            int[] distributedFrames = Enumerable.Range(1, pitch).Select(x => x * length / (pitch + 1)).ToArray();
            bool anyMoved;
            // A frame moves to its target only if that would not pass a neighbour, so order is
            // kept. Passes repeat until one moves nothing, which lets frames blocked earlier move
            // once their neighbours have moved.
            do
            {
                anyMoved = false;
                for (int i = 0; i < Frames.Count; i++)
                {
                    if (distributedFrames[i] < Frames[i] && (i == 0 || Frames[i - 1] < distributedFrames[i]))
                    {
                        SetFrame(i, distributedFrames[i]);
                        anyMoved = true;
                    }
                    else if (Frames[i] < distributedFrames[i] && (i == Frames.Count - 1 || distributedFrames[i] < Frames[i + 1]))
                    {
                        SetFrame(i, distributedFrames[i]);
                        anyMoved = true;
                    }
                }
            } while (anyMoved);
        }
    }
    /// <summary>
    /// Payload for both keyframe events; Index holds a removed count for RemovesLeft, RemovesRight
    /// and Clear.
    /// </summary>
    public class KeyFramesChangedEventArgs : EventArgs
    {
        public KeyFramesChangedEventArgs(KeyFramesChangedAction action, int frame, int index)
        {
            Action = action;
            Frame = frame;
            Index = index;
        }

        public KeyFramesChangedAction Action { get; }
        public int Frame { get; }
        public int Index { get; }
    }
}
