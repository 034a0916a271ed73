/*
 * Keeps one weighted list per stage and a reactive index that each watched ad moves forward,
 * stopping at the last stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;


public class WeightState<T>
{
	public List<WeightedObject<T>>[] weights;
	public ReactiveProperty<int> currentIndex = new ReactiveProperty<int>(0);

	public WeightState()
	{
	}

	public void AdWatched()
	{
		var step = currentIndex.Value < weights.Length-1 ? 1:0;
		// Forced notify fires subscribers even when the index stays put at the last stage, e.g.
		// with three stages the values go 0, 1, 2, 2.
		currentIndex.SetValueAndForceNotify(currentIndex.Value + step);
	}

	public List<WeightedObject<T>> CurrentWeights()
	{
		return weights[currentIndex.Value];
	}
}


public class WeightedObject<T>
{
	public double weight;
	public T value;

	public WeightedObject()
	{

	}
}
