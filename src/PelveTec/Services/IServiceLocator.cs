/*
 * Registry of services keyed by type or by name; every Get returns a plain IService, so callers
 * cast, as TempConsoleScript does with 'as'.
 */
using System;

namespace PelveTec.Services
{
    public interface IServiceLocator
    {
        IService Add<T>(IService service) where T : IService;

        IService Get<T>() where T : IService;
        IService Get(Type type);
        
        IService Add(string name, IService service);

        IService Get(string name);
        IService Add<T>(string name, IService service) where T : IService;
        
        void Remove(string name);
        
        void Remove(IService service);

        void Clear();
    }
}
