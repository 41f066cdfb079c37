/*
 * Gives IEnumerable hand-written query and collection helpers: filters, projections, aggregates,
 * searches and conversions. Many methods check the runtime type first and take a shortcut for
 * arrays, IList or ICollection before falling back to plain enumeration. Several helpers call each
 * other: ToArray uses Count, ToDictionary uses ForEach, and Lowest uses ElementAt. Methods that
 * use yield run lazily, so the source is only read as the result is enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public static class IEnumerableExtensions
{
	public static IEnumerable<TSource> Empty<TSource>()
	{
		// An iterator that ends at once, so callers get a sequence with no elements.
		yield break;
	}

    public static IEnumerable<int> Range(int start, int count)
    {
        // The end is exclusive, so Range(3, 4) yields 3, 4, 5, 6, and a count of zero yields
        // nothing.
        int end = start + count;
        for (int i = start; i < end; i++)
            yield return i;
    }

    public static IEnumerable<T> Enumerate<T>()
    {
        // T must be an enum type for the cast to an array of T to succeed.
        return (T[])Enum.GetValues(typeof(T));
    }

    public static IEnumerable<TSource> Repeat<TSource>(TSource item, int times)
    {
        // The post-decrement means Repeat(x, 2) yields x twice, and a times of zero or less yields
        // nothing.
        while (times-- > 0)
        {
            yield return item;
        }
    }

	public static bool IsEmpty<TSource>(this IEnumerable<TSource> collection)
	{
		// Returns on the first element, so at most one element is read.
		foreach(TSource item in collection)
		{
			return false;
		}

		return true;
	}

	public static TSource[] ToArray<TSource>(this IEnumerable<TSource> collection)
	{
		TSource[] array = null;
		// ICollection sizes the array and copies it in one call, without enumerating.
		if(collection is ICollection)
		{
			ICollection collectionCount = (ICollection)collection;
			array = new TSource[collectionCount.Count];
			collectionCount.CopyTo(array, 0);
		}
		else
		{
			// Count walks the sequence once and the fill loop walks it again, so the source must
			// give the same items on both passes.
			array = new TSource[collection.Count()];
			int i = 0;
			foreach(TSource item in collection)
			{
				array[i++] = item;
			}
		}
		return array;
	} 

	public static Dictionary<TKey, TSource> ToDictionary<TSource, TKey>(this IEnumerable<TSource> collection, Func<TSource, TKey> keySelector)
	{
		Dictionary<TKey, TSource> dictionary;

		//Try to get the count of the input, if we are using an ICollection
		if(collection is ICollection<TSource>)
			dictionary = new Dictionary<TKey, TSource>(((ICollection<TSource>)collection).Count);
		else
			dictionary = new Dictionary<TKey, TSource>();

		collection.ForEach(item => dictionary.Add(keySelector(item), item));

		return dictionary;
	}

	public static Dictionary<TKey, TValue> ToDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> collection, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
	{
		Dictionary<TKey, TValue> dictionary;

		//Try to get the count of the input, if we are using an ICollection
		if(collection is ICollection<TSource>)
			dictionary = new Dictionary<TKey, TValue>(((ICollection<TSource>)collection).Count);
		else
			dictionary = new Dictionary<TKey, TValue>();

		// Like the overload above, this throws when two items map to the same key.
		collection.ForEach(item => dictionary.Add(keySelector(item), valueSelector(item)));

		return dictionary;
	}

	public static IEnumerable<TSource> Reverse<TSource>(this IEnumerable<TSource> collection)
	{
		// IList is read backward by index without copying, while other sources are first buffered
		// into an array.
		if(collection is IList<TSource>)
		{
			IList<TSource> list = (IList<TSource>)collection;
			for(int i = list.Count - 1; i >= 0; i--)
				yield return list[i];
		}
		else
		{
			if(collection is ICollection<TSource>)
			{
				ICollection<TSource> collectionCount = (ICollection<TSource>)collection;
				TSource[] array = new TSource[collectionCount.Count];
				collectionCount.CopyTo(array, 0);
				for(int i = array.Length - 1; i >= 0; i--)
					yield return array[i];
			}
			else
			{
				TSource[] array = collection.ToArray();
				for(int i = array.Length - 1; i >= 0; i--)
					yield return array[i];
			}
		}
	}

	public static int Count<TSource>(this IEnumerable<TSource> collection)
	{
		// An ICollection reports its count directly, and other sequences are counted one element
		// at a time.
		if(collection is ICollection<TSource>)
			return ((ICollection<TSource>)collection).Count;
		else
		{
			int count = 0;
			foreach(TSource item in collection)
				count++;

			return count;
		}
	}

	public static int Count<TSource>(this IEnumerable<TSource> collection, TSource element)
	{
		int count = 0;
		foreach(TSource item in collection)
		{
			// Equals is the static object.Equals, so two nulls count as equal.
			if(Equals(item, element))
				count++;
		}

		return count;
	}

	public static TResult Min<TSource, TResult>(this IEnumerable<TSource> collection, Converter<TSource, TResult> converter, Comparison<TResult> comparison)
	{
		using(IEnumerator<TSource> enumerator = collection.GetEnumerator())
		{
			// An empty sequence throws here and is not given a default.
			if(!enumerator.MoveNext())
				throw new ArgumentException("Sequence must be non-empty", "collection");

			// The first element seeds the running minimum and is then checked again in the loop. A
			// negative comparison replaces the minimum, so ties keep the earlier element.
			TResult value = converter(enumerator.Current);
			
			do
			{
				TResult current = converter(enumerator.Current);
				if(comparison(current, value) < 0)
					value = current;
			}
			while(enumerator.MoveNext());
			
			return value;
		}
	}

	public static int Min<TSource>(this IEnumerable<TSource> collection, Converter<TSource, int> converter)
	{
		// An empty sequence returns int.MaxValue, because the seed is never replaced.
		int min = int.MaxValue;
		foreach(TSource item in collection)
		{
			int value = converter(item);
			if(value < min)
				min = value;
		}

		return min;
	}

	public static float Min<TSource>(this IEnumerable<TSource> collection, Converter<TSource, float> converter)
	{
		// An empty sequence returns float.MaxValue.
		float min = float.MaxValue;
		foreach(TSource item in collection)
		{
			float value = converter(item);
			if(value < min)
				min = value;
		}

		return min;
	}

	public static TResult Max<TSource, TResult>(this IEnumerable<TSource> collection, Converter<TSource, TResult> converter, Comparison<TResult> comparison)
	{
		using(IEnumerator<TSource> enumerator = collection.GetEnumerator())
		{
			if(!enumerator.MoveNext())
				throw new ArgumentException("Sequence must be non-empty", "collection");

			TResult value = converter(enumerator.Current);
			
			do
			{
				TResult current = converter(enumerator.Current);
				// A positive comparison replaces the maximum, so ties keep the earliest element.
				if(comparison(current, value) > 0)
					value = current;
			}
			while(enumerator.MoveNext());
			
			return value;
		}
	}

	public static int Max<TSource>(this IEnumerable<TSource> collection, Converter<TSource, int> converter)
	{
		// An empty sequence returns int.MinValue.
		int max = int.MinValue;
		foreach(TSource item in collection)
		{
			int value = converter(item);
			if(value > max)
				max = value;
		}

		return max;
	}

	public static float Max<TSource>(this IEnumerable<TSource> collection, Converter<TSource, float> converter)
	{
		// An empty sequence returns float.MinValue, the most negative float.
		float max = float.MinValue;
		foreach(TSource item in collection)
		{
			float value = converter(item);
			if(value > max)
				max = value;
		}

		return max;
	}

	public static bool Contains<TSource>(this IEnumerable<TSource> collection, TSource element)
	{
		// ICollection uses its own Contains, which may use a different equality than the loop
		// below.
		if(collection is ICollection<TSource>)
			return ((ICollection<TSource>)collection).Contains(element);

		foreach(TSource item in collection)
		{
			if(Equals(item, element))
				return true;
		}

		return false;
	}

	public static bool ConstainsAny<TSource>(this IEnumerable<TSource> collection, TSource[] elements)
	{
		foreach(var item in collection)
		{
			// Every element of elements is tested against each item, so the cost is the product of
			// the two lengths.
			foreach(TSource element in elements)
			{
				if(Equals(item, element))
					return true;
			}
		}

		return false;
	}

	public static bool Contains<TSource>(this IEnumerable<TSource> collection, TSource element, Func<TSource, TSource, bool> comparison)
	{
		// Arrays go through Array.FindIndex, and an index of zero or more means a match.
		if(collection is Array)
			return Array.FindIndex((TSource[])collection, item => comparison(element, item)) >= 0;

		foreach(TSource item in collection)
		{
			if(comparison(item, element))
				return true;
		}

		return false;
	}

	public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<TSource> first, TSource second)
	{
		foreach(TSource item in first)
			yield return item;

		// The single item is appended after all of first.
		yield return second;
	}

	public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
	{
		foreach(TSource item in first)
			yield return item;

		foreach(TSource item in second)
			yield return item;
	}

	public static void ForEach<TSource>(this IEnumerable<TSource> collection, Action<TSource> action)
	{
		if(collection is Array)
			Array.ForEach((TSource[])collection, (val) => action(val));
		else
		{
			foreach(TSource item in collection)
				action(item);
		}
	}

	public static TSource Single<TSource>(this IEnumerable<TSource> collection)
	{
		using(IEnumerator<TSource> enumerator = collection.GetEnumerator())
		{
			// Throws when the sequence is empty, and the check below throws when it has a second
			// element.
			if(!enumerator.MoveNext())
				throw new InvalidOperationException("The collection does not contain exactly one element");

			TSource item = enumerator.Current;
			if(enumerator.MoveNext())
				throw new InvalidOperationException("The collection does not contain exactly one element");

			return item;
		}
	}

	public static IEnumerable<TSource> AsEnumerable<TSource>(TSource item)
	{
		// Wraps one item as a sequence with one element.
		yield return item;
	}

	public static TSource Lowest<TSource>(this IEnumerable<TSource> collection, Converter<TSource, float> converter)
	{
		// ElementAt(0) throws on an empty sequence. The converter runs on both sides of every
		// comparison, and ties keep the earlier element.
		TSource item = collection.ElementAt(0);
		foreach(TSource current in collection)
		{
			if(converter(current) < converter(item))
				item = current;
		}

		return item;
	}

	public static IEnumerable<TResult> Select<TSource, TResult>(this IEnumerable<TSource> collection, Converter<TSource, TResult> converter)
	{
		foreach(TSource item in collection)
			yield return converter(item);
	}

	public static IEnumerable<TResult> Join<TOuter, TInner, TKey, TResult>(this IEnumerable<TOuter> outer, IEnumerable<TInner> inner, Func<TOuter, TKey> outerSelector, Func<TInner, TKey> innerSelector, Func<TOuter, TInner, TResult> resultSelector)
	{
		// The inner sequence is enumerated once for each outer item, and results come in
		// outer-then-inner order.
		foreach(TOuter outerItem in outer)
		{
			foreach(TInner innerItem in inner)
			{
				if(Equals(outerSelector(outerItem), innerSelector(innerItem)))
					yield return resultSelector(outerItem, innerItem);
			}
		}
	}

	public static IEnumerable<TSource> Where<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		foreach(TSource item in collection)
		{
			if(predicate(item))
				yield return item;
		}
	}

	public static IEnumerable<TResult> OfType<TSource, TResult>(this IEnumerable<TSource> collection)
		where TResult : TSource
	{
		foreach(TSource item in collection)
		{
			// Only items whose runtime type is TResult get through, and null items are skipped.
			if(item is TResult)
				yield return (TResult)item;
		}
	}

	public static int Sum<TSource>(this IEnumerable<TSource> collection, Func<TSource, int> selector)
	{
		int sum = 0;

		if(collection is Array)
		{
			// The lambda captures sum, so the additions made by Array.ForEach build up the local
			// total.
			Array.ForEach((TSource[])collection, t => sum += selector(t));
			return sum;
		}

		foreach(TSource item in collection)
			sum += selector(item);

		return sum;
	}

	public static float Sum<TSource>(this IEnumerable<TSource> collection, Func<TSource, float> selector)
	{
		float sum = 0;

		if(collection is Array)
		{
			Array.ForEach((TSource[])collection, t => sum += selector(t));
			return sum;
		}

		foreach(TSource item in collection)
			sum += selector(item);

		return sum;
	}

	public static IEnumerable<TSource> TakeWhile<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		foreach(TSource item in collection)
		{
			// Enumeration stops at the first failing item, and later matches are never read.
			if(predicate(item))
				yield return item;
			else
				yield break;
		}
	}

	public static IEnumerable<TSource> SkipWhile<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		using(IEnumerator<TSource> enumerator = collection.GetEnumerator())
		{
			bool found = false;
			while(enumerator.MoveNext())
			{
				// Advances until the first item that fails the predicate. That item is then
				// yielded first, followed by everything after it.
				if(!predicate(enumerator.Current))
				{
					found = true;
					break;
				}
			}

			// If every item matched, found stays false and nothing is yielded.
			if(found)
			{
				do
				{
					yield return enumerator.Current;
				}
				while(enumerator.MoveNext());
			}
		}
	}

	public static TSource ElementAt<TSource>(this IEnumerable<TSource> collection, int index)
	{
		if(collection is IList<TSource>)
			return ((IList<TSource>)collection)[index];

		foreach(TSource item in collection)
		{
			// The post-decrement counts down to the wanted item: index 2 checks 2, 1, 0 and
			// returns the third item.
			if(index-- == 0)
				return item;
		}

		// Reached only when the sequence has fewer than index plus one items.
		throw new ArgumentOutOfRangeException("index");
	}

	public static IEnumerable<TSource> Take<TSource>(this IEnumerable<TSource> collection, int count)
	{
		foreach (TSource item in collection)
		{
			// After count items, one more element is pulled before the yield break. Take(2) on a,
			// b, c reads c, then stops.
			if(count-->0)
				yield return item;
			else
				yield break;
		}
	}

	public static IEnumerable<TSource> Skip<TSource>(this IEnumerable<TSource> collection, int count)
	{
		using(IEnumerator<TSource> enumerator = collection.GetEnumerator())
		{
			// Discards count elements by advancing the enumerator without yielding.
			while(count-->0)
				enumerator.MoveNext();

			while(enumerator.MoveNext())
				yield return enumerator.Current;
		}
	}

	public static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> collection)
	{
		// A null collection gives the default value instead of throwing.
		if(collection == null)
			return default(TSource);

		foreach(TSource item in collection)
		{
			return item;
		}

		return default(TSource);
	}

	public static TSource First<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		if(collection is Array)
			return Array.Find((TSource[])collection, predicate);

		foreach(TSource item in collection)
		{
			if(predicate(item))
				return item;
		}

		// No match returns the default value, so a null or zero result can mean either a match or
		// no match.
		return default(TSource);
	}

	public static TSource First<TSource>(this IEnumerable<TSource> collection)
	{
		foreach(TSource item in collection)
			return item;

		// Reached only on an empty sequence, because this overload takes no predicate.
		throw new InvalidOperationException("No element satisfies the condition in predicate");
	}

	public static TSource Last<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		if(collection is Array)
			return Array.FindLast((TSource[])collection, predicate);

		if(collection is IList<TSource>)
		{
			IList<TSource> list = (IList<TSource>)collection;

			// An IList is scanned from the end, so the first hit is the last match.
			for(int i = list.Count-1; i>=0; i--)
			{
				TSource item = list[i];
				if(predicate(item))
					return item;
			}

			return default(TSource);
		}
		
		TSource found = default(TSource);
	
		// Other sequences are read fully, and found is overwritten on each match so the last one
		// wins.
		foreach(TSource item in collection)
		{
			if(predicate(item))
				found = item;
		}

		return found;
	}

	public static bool TrueForAll<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		// An empty sequence gives true, both here and in the loop below.
		if(collection is Array)
			return Array.TrueForAll((TSource[])collection, predicate);

		foreach(TSource item in collection)
		{
			if(!predicate(item))
				return false;
		}
		return true;
	}

	public static bool Any<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		if(collection is Array)
			return Array.Exists((TSource[])collection, predicate);

		foreach(TSource item in collection)
		{
			if(predicate(item))
				return true;
		}
		return false;
	}

	public static void RepeatUntil<TSource>(this IEnumerable<TSource> collection, Action<TSource> action, Predicate<TSource> predicate)
	{
		foreach(TSource item in collection)
		{
			// The action runs before the predicate, so the item that ends the loop is still acted
			// on.
			action(item);
			if(predicate(item))
				break;
		}
	}

	public static bool OneAndOnlyOne<TSource>(this IEnumerable<TSource> collection, Predicate<TSource> predicate)
	{
		bool found = false;
		foreach(TSource item in collection)
		{
			if(predicate(item))
			{
				if(!found)
					found = true;
				else 
					return false;
			}
		}

		return found;
	}

	public static bool SequenceEqual<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
	{
		using(IEnumerator<TSource> firstEnumerator = first.GetEnumerator())
		{
			using(IEnumerator<TSource> secondEnumerator = second.GetEnumerator())
			{
				bool firstMoved = false;
				bool secondMoved = false;
				// The non-short-circuit & advances both enumerators on every pass. The loop ends
				// when either runs out, and matching moved flags then mean equal lengths.
				while((firstMoved = firstEnumerator.MoveNext()) & (secondMoved = secondEnumerator.MoveNext()))
				{
					if(!Equals(firstEnumerator.Current, secondEnumerator.Current))
						return false;
				}
				return firstMoved == secondMoved;
			}
		}
	}

	public static int IndexOf<TSource>(this IEnumerable<TSource> collection, TSource element)
	{
		int index = 0;
		foreach(TSource item in collection)
		{
			if(Equals(item, element))
				return index;
			index++;
		}
		// -1 means no element equal to element was found.
		return -1;
	}
}
