/*
 * Keeps a CompositeDisposable holding the latest disposable each observable emits, by pairing each
 * value with the one before it and swapping them in the disposer.
 */
using System;
using System.Reactive.Linq;
using Reactive.Bindings.Extensions;

namespace YukkuriMovieMaker.ViewModels;

static class ReactivePorpertyEx
{
    public static T AddValueTo<T>(this T observable, System.Reactive.Disposables.CompositeDisposable disposer)
        where T : IObservable<IDisposable>
    {
        observable
            .Pairwise()
            .Subscribe(x =>
            {
                if (x.OldItem is not null)
                {
                    // CompositeDisposable.Remove also disposes the removed item, so each
                    // replacement releases its predecessor.
                    disposer.Remove(x.OldItem);
                }
                if (x.NewItem is not null)
                {
                    disposer.Add(x.NewItem);
                }
            })
            .AddTo(disposer);
        return observable;
    }
}
