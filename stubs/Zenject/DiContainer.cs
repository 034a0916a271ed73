// Stand-in for the Zenject (Extenject) injection library, which no package registry here serves.
// Written from the calls the game's scripts make: [Inject] on fields and methods, bindings
// (To, FromInstance, WithId, AsSingle, NonLazy), Resolve, Inject and InstantiatePrefab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Only fields and methods may carry it in this stub; Zenject's Inject can also mark properties
    /// and constructors, which this stub neither allows nor injects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    /// <summary>What one Bind call set up; Instance is the given or the single instance.</summary>
    public class Binding
    {
        internal Type Contract, Concrete;
        internal object Id, Instance;
        internal bool Single, IsNonLazy, Creating;
    }

    public class Binder<TContract> : Binding
    {
        internal Binder() { Contract = Concrete = typeof(TContract); }

        public Binder<TContract> To<TImpl>() where TImpl : TContract { Concrete = typeof(TImpl); return this; }
        public Binder<TContract> WithId(object id) { Id = id; return this; }
        public Binder<TContract> AsSingle() { Single = true; return this; }
        public Binder<TContract> NonLazy() { IsNonLazy = true; return this; }

        public Binder<TContract> FromInstance(TContract instance)
        {
            Instance = instance ?? throw new ZenjectException($"FromInstance(null) for {typeof(TContract).Name}");
            return this;
        }
    }

    public class DiContainer
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Objects already injected, by reference: each is injected once, whichever container asks.
        private static readonly ConditionalWeakTable<object, object> injected = new ConditionalWeakTable<object, object>();

        private readonly DiContainer parent;
        private readonly List<Binding> bindings = new List<Binding>();

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parent)
        {
            this.parent = parent;
            Bind<DiContainer>().FromInstance(this);
        }

        public Binder<T> Bind<T>()
        {
            var binder = new Binder<T>();
            bindings.Add(binder);
            return binder;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));
        public object Resolve(Type type) => Resolve(type, null, "a Resolve call");
        public T ResolveId<T>(object id) => (T)Resolve(typeof(T), id, "a Resolve call");

        private object Resolve(Type type, object id, string who)
        {
            var what = id == null ? type.Name : $"{type.Name} with id '{id}'";
            for (var c = this; c != null; c = c.parent)
            {
                var found = c.bindings.FindAll(b => b.Contract == type && Equals(b.Id, id));
                if (found.Count > 1)
                {
                    throw new ZenjectException($"Several bindings for {what}, needed by {who}");
                }
                if (found.Count == 1)
                {
                    return c.Get(found[0]);
                }
            }
            throw new ZenjectException($"No binding for {what}, needed by {who}");
        }

        private object Get(Binding b)
        {
            // A single instance is kept before it is injected, so whatever it injects can have it.
            if (b.Instance != null)
            {
                Inject(b.Instance);
                return b.Instance;
            }
            if (b.Creating)
            {
                throw new ZenjectException($"Circular constructor dependency on {b.Concrete.Name}");
            }
            b.Creating = true;
            object obj;
            try { obj = Create(b.Concrete); } finally { b.Creating = false; }
            if (b.Single)
            {
                b.Instance = obj;
            }
            Inject(obj);
            return obj;
        }

        private object Create(Type type)
        {
            if (type.IsAbstract || typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                throw new ZenjectException($"Cannot construct {type.Name}; bind it FromInstance");
            }
            var ctor = type.GetConstructors(All).OrderBy(c => c.GetParameters().Length).First();
            return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, ResolveParameters(ctor, type), null);
        }

        private object[] ResolveParameters(MethodBase method, Type owner) =>
            method.GetParameters()
                .Select(p => Resolve(p.ParameterType, null, $"parameter '{p.Name}' of {owner.Name}.{method.Name}"))
                .ToArray();

        /// <summary>[Inject] fields first, then [Inject] methods; base classes first in both.</summary>
        public void Inject(object obj)
        {
            if (obj == null || injected.TryGetValue(obj, out _))
            {
                return;
            }
            injected.Add(obj, null);
            var chain = new List<Type>();
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    var a = f.GetCustomAttribute<InjectAttribute>();
                    if (a != null)
                    {
                        f.SetValue(obj, Resolve(f.FieldType, a.Id, $"field '{f.Name}' of {t.Name}"));
                    }
                }
            }
            foreach (var t in chain)
            {
                foreach (var m in t.GetMethods(All | BindingFlags.DeclaredOnly).Where(m => m.IsDefined(typeof(InjectAttribute))))
                {
                    m.Invoke(obj, BindingFlags.DoNotWrapExceptions, null, ResolveParameters(m, t), null);
                }
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (var b in bindings.Where(b => b.IsNonLazy).ToList())
            {
                Get(b);
            }
        }

        /// <summary>As Zenject: copied inactive, its MonoBehaviours injected, then activated.</summary>
        public GameObject InstantiatePrefab(GameObject prefab, Transform parent)
        {
            if (prefab == null)
            {
                throw new ZenjectException("InstantiatePrefab: the prefab is null");
            }
            var wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            var copy = UnityEngine.Object.Instantiate(prefab, parent);
            prefab.SetActive(wasActive);
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
            if (wasActive)
            {
                copy.SetActive(true);
            }
            return copy;
        }

        public GameObject InstantiatePrefabResource(string path) =>
            InstantiatePrefab(Resources.Load<GameObject>(path)
                ?? throw new ZenjectException($"InstantiatePrefabResource: no prefab at Resources/{path}"), null);
    }
}
