/*
 * Progress reporters built on ProgressBase; child reporters are created with a rateFrom and rateTo
 * pair for their parent. ProgressMessage forwards a rate and a message directly.
 * ParallelProgressMessage tracks concurrently running indexed tasks instead, deriving the rate
 * from completed count over ParallelLength and joining the main message with each running task's
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace YukkuriMovieMaker.Commons
{
    public class ProgressMessage : ProgressBase
    {
        public ProgressMessage() : base() { }
        private ProgressMessage(ProgressBase parent, double rateFrom, double rateTo) : base(parent, rateFrom, rateTo)
        {
        }
        public ParallelProgressMessage GetChildParallelProgress(double rateFrom, double rateTo) => new ParallelProgressMessage(this, rateFrom, rateTo);
        public ProgressMessage GetChildProgress(double rateFrom, double rateTo) => new ProgressMessage(this, rateFrom, rateTo);
        public void Report(double rate, string message) => ReportToParent(rate, message);
    }
    public class ParallelProgressMessage : ProgressBase
    {
        public ParallelProgressMessage() : base()
        {
            message = string.Empty;
        }
        internal ParallelProgressMessage(ProgressBase parent, double rateFrom, double rateTo) : base(parent, rateFrom, rateTo)
        {
            message = string.Empty;
        }

        /// <summary>
        /// Guards message, parallelMessages and parallelCompleted, and the private Report runs
        /// inside it, so each report sees a consistent state.
        /// </summary>
        private readonly Lock locker = new();
        private readonly Dictionary<long, string> parallelMessages = [];
        private string message;
        private long parallelCompleted = 0;
        public long ParallelLength { get; set; }

        public void Report(string message)
        {
            lock (locker)
            {
                this.message = message;
                Report();
            }
        }
        public void ReportParallel(long index, string message)
        {
            lock (locker)
            {
                parallelMessages[index] = message;
                Report();
            }
        }
        public void ReportComplete(long index)
        {
            lock (locker)
            {
                // A completed task drops its message; completing the same index twice still counts
                // twice.
                parallelMessages.Remove(index);
                parallelCompleted++;
                Report();
            }
        }
        private void Report()
        {
            // The rate is -1 when ParallelLength is not positive; for example, 3 of 12 completed
            // gives 0.25.
            var rate = ParallelLength <= 0 ? -1 : (double)parallelCompleted / ParallelLength;
            // DefaultIfEmpty supplies a null element so Aggregate does not throw when no task
            // message remains; the text is then the main message plus a trailing line break.
            var msg = message + "\r\n" + parallelMessages.Where(x => !string.IsNullOrEmpty(x.Value)).Select(x => x.Value).DefaultIfEmpty().Aggregate((msg1, msg2) => msg1 + "\r\n" + msg2);
            ReportToParent(rate, msg);
        }
    }
}
