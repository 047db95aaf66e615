/*
 * Wraps a Dictionary so that each lookup, write, count and key listing runs under one private
 * lock, letting threads share it. Add keeps the first value for a key and ignores later ones,
 * while the indexer's setter overwrites. The indexer's getter throws for a missing key, as
 * Dictionary does.
 */
using System.Collections.Generic; 
using Selriro.Common.ClassesDefinition;

namespace Selriro.Common.ClassesDefinition.FastJSON 
{ 
    internal sealed class SafeDictionary<TKey, TValue> 
	{
		private readonly object _Padlock = new object(); 
		private readonly Dictionary<TKey, TValue> _Dictionary; 
		public SafeDictionary(int capacity) 
		{
			_Dictionary = new Dictionary<TKey, TValue>(capacity);
		} 
		public SafeDictionary() 
		{
			_Dictionary = new Dictionary<TKey, TValue>();
		} 
        public bool TryGetValue(TKey key, out TValue value) 
		{ 
            lock (_Padlock) 
				return _Dictionary.TryGetValue(key, out value);
		} 
        public Dictionary<TKey, TValue>.KeyCollection GetKeys 
		{ 
            get 
			{ 
                // The keys of a copy, so enumerating them never meets a later write
                lock (_Padlock) 
					return new Dictionary<TKey, TValue>(_Dictionary).Keys;
			} 
		} 
		public int Count { 
			get 
			{ 
				lock (_Padlock) 
					return _Dictionary.Count;
			} 
		} 
		public TValue this[TKey key] { 
			get 
			{ 
				lock (_Padlock) 
					return _Dictionary[key];
			} 
			set 
			{ 
				lock (_Padlock) _Dictionary[key] = value;
			} 
		} 
		public void Add(TKey key, TValue value) 
		{ 
			lock (_Padlock) 
				if (_Dictionary.ContainsKey(key) == false) 
				_Dictionary.Add(key, value);
		}
	} 
}
