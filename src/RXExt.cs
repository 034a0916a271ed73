using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public static class RXExt
{
    /// <summary>Folds the latest values of all sources; emits once each has one.</summary>
    public static IObservable<T> CombineLatest<T>(IEnumerable<IObservable<T>> sources, Func<T, T, T> fold)
    {
        return Observable.CombineLatest(sources).Select(values => values.Aggregate(fold));
    }

    public static IObservable<bool> And(this IObservable<bool> left, IObservable<bool> right)
    {
        return left.CombineLatest(right, (l, r) => l && r);
    }

    public static IDisposable SubscribeToActive(this IObservable<bool> source, GameObject target)
    {
        return source.Subscribe(target.SetActive);
    }

    /// <summary>
    /// ToReactiveProperty in the form the game calls it (UniRx 5): a settable property that
    /// follows its source and publishes nothing on subscribe until it holds a value.
    /// </summary>
    public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
    {
        return new SourcedReactiveProperty<T>(source);
    }

    public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source, T initialValue)
    {
        var property = new SourcedReactiveProperty<T>(source);
        if (!property.hasValue) property.SetValueAndForceNotify(initialValue);
        return property;
    }

    class SourcedReactiveProperty<T> : ReactiveProperty<T>, IObservable<T>
    {
        internal bool hasValue;

        public SourcedReactiveProperty(IObservable<T> source)
        {
            hasValue = false;
            source.Subscribe(v => { if (hasValue) Value = v; else SetValueAndForceNotify(v); });
        }

        protected override void SetValue(T value)
        {
            hasValue = true;
            base.SetValue(value);
        }

        IDisposable IObservable<T>.Subscribe(IObserver<T> observer)
        {
            bool skip = !hasValue;
            return Subscribe(Observer.Create<T>(v => { if (skip) skip = false; else observer.OnNext(v); }, observer.OnError, observer.OnCompleted));
        }
    }
}

public static class TSVExt
{
    /// <summary>The cell parsed, or the fallback given the raw cell (null when missing) if it does not parse.</summary>
    public static T asCustom<T>(this string[] row, int index, Func<string, T> parse, Func<string, T> fallback)
    {
        var cell = index < row.Length ? row[index] : null;
        try { return parse(cell); }
        catch (Exception) { return fallback(cell); }
    }

    public static long asLong(this string[] row, int index, Func<string, long> fallback)
    {
        return row.asCustom(index, long.Parse, fallback);
    }
}

public static class LinqExt
{
    public static T LastOr<T>(this IEnumerable<T> source, Func<T> fallback)
    {
        var list = source.ToList();
        return list.Count > 0 ? list[list.Count - 1] : fallback();
    }
}

public static class UnityExt
{
    /// <summary>Destroys every child object; their OnDestroy is the notice.</summary>
    public static void DestroyAndNotifyChildren(this GameObject parent)
    {
        foreach (Transform child in parent.transform)
            UnityEngine.Object.Destroy(child.gameObject);
    }
}
