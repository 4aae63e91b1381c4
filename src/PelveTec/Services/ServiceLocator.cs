/*
 * The application's registry of services. A service is added under a type, under a name or under
 * both. Get by name finds what was added under that name; Get by type finds what was added under
 * that type, else the first held service that is of that type, so a service added only by name
 * (Adventure, AdventureLogicUtils) is still found by its class. Remove by service drops it from
 * every key it was added under.
 */
using System;
using System.Collections.Generic;

namespace PelveTec.Services
{
	public class ServiceLocator : IServiceLocator
	{
		protected Dictionary<Type, IService> _servicesByType = new Dictionary<Type, IService>();
		protected Dictionary<string, IService> _servicesByName = new Dictionary<string, IService>();

		public ServiceLocator()
		{
		}

		public IService Add<T>(IService service) where T : IService
		{
			_servicesByType[typeof(T)] = service;
			return service;
		}

		public IService Add(string name, IService service)
		{
			_servicesByName[name] = service;
			return service;
		}

		public IService Add<T>(string name, IService service) where T : IService
		{
			Add<T>(service);
			return Add(name, service);
		}

		public IService Get<T>() where T : IService
		{
			return Get(typeof(T));
		}

		public IService Get(Type type)
		{
			if (type == null)
				return null;

			IService service;
			if (_servicesByType.TryGetValue(type, out service))
				return service;

			foreach (IService held in _servicesByType.Values)
			{
				if (type.IsInstanceOfType(held))
					return held;
			}
			foreach (IService held in _servicesByName.Values)
			{
				if (type.IsInstanceOfType(held))
					return held;
			}
			return null;
		}

		public IService Get(string name)
		{
			IService service;
			_servicesByName.TryGetValue(name, out service);
			return service;
		}

		public void Remove(string name)
		{
			_servicesByName.Remove(name);
		}

		public void Remove(IService service)
		{
			foreach (Type type in new List<Type>(_servicesByType.Keys))
			{
				if (_servicesByType[type] == service)
					_servicesByType.Remove(type);
			}
			foreach (string name in new List<string>(_servicesByName.Keys))
			{
				if (_servicesByName[name] == service)
					_servicesByName.Remove(name);
			}
		}

		public void Clear()
		{
			_servicesByType.Clear();
			_servicesByName.Clear();
		}
	}
}
