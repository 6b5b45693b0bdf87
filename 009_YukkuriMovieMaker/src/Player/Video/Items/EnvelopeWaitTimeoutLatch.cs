/*
 * Remembers one timed-out, still-running Task along with the dependency signature it was started
 * under, so a caller can skip waiting on it again. RecordTimeout stores the pair, and
 * IsWaitSuppressed answers true only while that same unfinished task and signature come back.
 * Reset clears the pair when the signature differs. Every access goes through one lock.
 */
using System.Threading.Tasks;

namespace YukkuriMovieMaker.Player.Video.Items
{
    /// <summary>
    /// YMM Envelope.GetValue は用途別の短いタイムアウトで読み取る。タイムアウト済みの未完了 Task は
    /// 同じ Envelope に対する計算の再実行を抑止するため、残留した Task 参照と直近の依存パラメータ
    /// 署名をグラフィック生成スレッドの複数スレッドから守る。
    /// </summary>
    internal sealed class EnvelopeWaitTimeoutLatch
    {
        private readonly object gate = new();
        private Task? timedOutTask;
        private string? timedOutSignature;

        public bool IsWaitSuppressed(Task task, string signature)
        {
            lock (gate)
            {
                // Any mismatch, or a finished task, clears the latch, so one false answer ends
                // suppression until RecordTimeout is called again.
                if (task.IsCompleted || timedOutTask != task || timedOutSignature != signature)
                {
                    timedOutTask = null;
                    timedOutSignature = null;
                    return false;
                }
                return true;
            }
        }

        public void RecordTimeout(Task task, string signature)
        {
            lock (gate)
            {
                timedOutTask = task;
                timedOutSignature = signature;
            }
        }

        /// <summary>
        /// 依存パラメータが変わったら、その署名での計算を止めている前回起動の残留 Task を手放す。
        /// 同じ署名のなかで演算が自己更新した場合は、ラッチを残して再実行のループを防ぐ。
        /// </summary>
        public void Reset(string signature)
        {
            lock (gate)
            {
                if (timedOutSignature == signature)
                {
                    return;
                }
                timedOutTask = null;
                timedOutSignature = null;
            }
        }
    }
}
