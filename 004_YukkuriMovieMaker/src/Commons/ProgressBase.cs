namespace YukkuriMovieMaker.Commons
{
    /// <summary>
    /// 進捗の基底クラス<br/>
    /// 子の進捗は、親の進捗のうち rateFrom から rateTo までの範囲として親に報告される
    /// </summary>
    public abstract class ProgressBase : Bindable
    {
        readonly ProgressBase? parent;
        readonly double rateFrom;
        readonly double rateTo;
        double rate;
        string message = string.Empty;

        /// <summary>
        /// 進捗率（0～1、不定のときは-1）
        /// </summary>
        public double Rate { get => rate; private set => Set(ref rate, value); }

        /// <summary>
        /// 進捗メッセージ
        /// </summary>
        public string Message { get => message; private set => Set(ref message, value); }

        /// <summary>
        /// 親を持たない進捗を作成する
        /// </summary>
        protected ProgressBase()
        {
            rateFrom = 0;
            rateTo = 1;
        }

        /// <summary>
        /// 親の進捗の一部を受け持つ進捗を作成する
        /// </summary>
        /// <param name="parent">親の進捗</param>
        /// <param name="rateFrom">親の進捗のうち、この進捗が0のときの値</param>
        /// <param name="rateTo">親の進捗のうち、この進捗が1のときの値</param>
        protected ProgressBase(ProgressBase parent, double rateFrom, double rateTo)
        {
            this.parent = parent;
            this.rateFrom = rateFrom;
            this.rateTo = rateTo;
        }

        /// <summary>
        /// 進捗を更新して、親がいれば親の範囲に換算して報告する
        /// </summary>
        /// <param name="rate">進捗率（0～1、不定のときは-1）</param>
        /// <param name="message">進捗メッセージ</param>
        protected void ReportToParent(double rate, string message)
        {
            Rate = rate;
            Message = message;
            // An indeterminate rate (negative) stays indeterminate in the parent; otherwise it is
            // mapped into the parent's [rateFrom, rateTo] range.
            parent?.ReportToParent(rate < 0 ? -1 : rateFrom + (rateTo - rateFrom) * rate, message);
        }
    }
}
