/*
 * Keeps a fixed-size pool whose items are all created up front. The constructor builds each T
 * through its parameterless constructor, then calls Initialize and Release on it and adds it to
 * the available list. GetOne moves the first available item to the used list and activates it, and
 * ReleaseOne moves it back and releases it. The pool never grows, so once every item is out GetOne
 * returns null.
 */
using System;
using System.Collections.Generic;

namespace PelveTec.Pools
{
	public class Pool<T> where T : IPoolable
	{
		protected int _maxNumberOfPoolableItem;
		protected Type _ipoolableImplementationClass;
		
		protected List<T> _available = new List<T>();
		protected List<T> _used = new List<T>();
		
		public Pool(int maxNumberOfPoolableItem)
		{
			this._ipoolableImplementationClass = typeof(T);
			this._maxNumberOfPoolableItem = maxNumberOfPoolableItem;
			this._available = new List<T>();
			this._used = new List<T>();
			for(int i = 0; i < this._maxNumberOfPoolableItem; i++)
			{
				T poolableItem = (T)Activator.CreateInstance(_ipoolableImplementationClass);
				poolableItem.Initialize();
				poolableItem.Release();
				this._available.Add(poolableItem);
			}
		}
		
		public IPoolable GetOne()
		{
			if(this._available.Count <= 0)
				return null;
			
			IPoolable implementationInstance = (IPoolable)this._available[0];
			this._available.Remove((T)implementationInstance);
			this._used.Add((T)implementationInstance);
			implementationInstance.Activate();
			
			return implementationInstance;
		}
		
		public void ReleaseOne(IPoolable itemToRelease)
		{
			// Items not taken from this pool, or already released, are ignored.
			if(!this._used.Contains((T)itemToRelease))
				return;
			
			this._used.Remove((T)itemToRelease);
			this._available.Add((T)itemToRelease);
			itemToRelease.Release();
		}
		
		public void ReleaseAll()
		{
			T[] releaseList = _used.ToArray();
			foreach(T poolableItem in releaseList)
			{
				this.ReleaseOne(poolableItem);
			}
		}
	}
}
