// Stands in for Zenject's DiContainer: bindings, resolution through parent containers, injection and lifecycles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Zenject.Commands;

namespace Zenject
{
    /// <summary>
    /// Keeps its own bindings of a contract type to a singleton, a transient, a given instance or a
    /// Resources prefab, and resolves a request by walking from the asked container up through its
    /// parents, taking the first container that has matching bindings. Several matches there throw
    /// unless they share one provider, an unbound List&lt;T&gt; gathers the matches of every
    /// container from the root down, and an optional member gets its type's default. A singleton is
    /// built and cached in the container that owns its binding, under its concrete type (or prefab
    /// path plus type), so bindings with the same key share one object. Building picks the public
    /// constructor with the most parameters, resolves those parameters, fills [Inject] and
    /// [InjectOptional] fields and properties from base class down, then calls [PostInject] methods
    /// with resolved arguments. InitializeAll, TickAll and DisposeAll reach only the container's
    /// own bindings, ordered by priority, lower first, and then by order found.
    /// </summary>
    internal enum BindKind
    {
        Single,
        Transient,
        Instance,
        PrefabResource,
    }

    internal sealed class Binding
    {
        public Type Contract;
        public BindKind Kind;
        public Type Concrete;
        public object Instance;
        public string ResourcePath;
        public BindingCondition Condition;
        public DiContainer Owner;

        /// <summary>Key under which the owner caches the singleton (same key = same instance).</summary>
        public object SingletonKey
        {
            get
            {
                if (Kind == BindKind.PrefabResource) return "prefab:" + ResourcePath + ":" + Concrete.AssemblyQualifiedName;
                return Concrete;
            }
        }

        public bool IsCreatedByContainer
        {
            get { return Kind == BindKind.Single || Kind == BindKind.PrefabResource; }
        }
    }

    /// <summary>
    /// The container. Lookup searches this container, then its parents. A singleton is created and
    /// cached in the container that owns its binding (one per concrete type), built with that
    /// container's bindings; a transient is built with the container that was asked.
    /// </summary>
    public class DiContainer : IInstantiator
    {
        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<object, object> _singletons = new Dictionary<object, object>();
        private readonly List<object> _createdInOrder = new List<object>();
        private readonly HashSet<object> _singletonsInProgress = new HashSet<object>();
        private readonly Dictionary<Type, int> _priorities = new Dictionary<Type, int>();

        private List<object> _initializables;
        private List<ITickable> _tickables;
        private bool _initialized;
        private bool _disposed;

        [ThreadStatic] private static int _depth;
        private const int MaxDepth = 200;

        public DiContainer() : this(null)
        {
        }

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
            Bind<DiContainer>().ToInstance(this);
            Bind<IInstantiator>().ToInstance(this);
        }

        public DiContainer ParentContainer
        {
            get { return _parent; }
        }

        public bool IsDisposed
        {
            get { return _disposed; }
        }

        // ------------------------------------------------------------------ binding

        public BinderGeneric<TContract> Bind<TContract>()
        {
            return new BinderGeneric<TContract>(this, typeof(TContract));
        }

        public Binder Bind(Type contractType)
        {
            return new Binder(this, contractType);
        }

        public BinderGeneric<TContract> Rebind<TContract>()
        {
            Unbind<TContract>();
            return Bind<TContract>();
        }

        /// <summary>Removes this container's bindings of TContract; true if there were any.</summary>
        public bool Unbind<TContract>()
        {
            return _bindings.RemoveAll(b => b.Contract == typeof(TContract)) > 0;
        }

        /// <summary>
        /// Removes this container's bindings of TContract whose concrete type is concreteType
        /// (ids are not used, so identifier is ignored). Nothing bound: returns false.
        /// </summary>
        public bool Unbind<TContract>(string identifier, Type concreteType)
        {
            return _bindings.RemoveAll(b => b.Contract == typeof(TContract) && ConcreteTypeOf(b) == concreteType) > 0;
        }

        /// <summary>Binds every interface of TConcrete (inherited ones too) to the one TConcrete singleton.</summary>
        public void BindAllInterfacesToSingle<TConcrete>()
        {
            BindAllInterfacesToSingle(typeof(TConcrete));
        }

        public void BindAllInterfacesToSingle(Type concreteType)
        {
            foreach (Type iface in concreteType.GetInterfaces())
            {
                Bind(iface).ToSingle(concreteType);
            }
        }

        public void Install<TInstaller>() where TInstaller : Installer
        {
            TInstaller installer = (TInstaller)Instantiate(typeof(TInstaller));
            installer.Container = this;
            if (installer.IsEnabled)
            {
                installer.InstallBindings();
            }
        }

        /// <summary>Binds the signal as a singleton.</summary>
        public void BindSignal<TSignal>() where TSignal : Signal
        {
            Bind<TSignal>().ToSingle();
        }

        /// <summary>Binds the trigger as a singleton; it fires the signal it is nested in (or its TriggerBase&lt;TSignal&gt;).</summary>
        public void BindTrigger<TTrigger>() where TTrigger : TriggerBase
        {
            TriggerBase.SignalTypeOf(typeof(TTrigger));
            Bind<TTrigger>().ToSingle();
        }

        internal void AddBinding(Binding binding)
        {
            binding.Owner = this;
            _bindings.Add(binding);
        }

        internal void SetPriority(Type type, int priority)
        {
            _priorities[type] = priority;
        }

        private int GetPriority(Type type)
        {
            for (DiContainer c = this; c != null; c = c._parent)
            {
                int priority;
                if (c._priorities.TryGetValue(type, out priority)) return priority;
            }
            return 0;
        }

        private static Type ConcreteTypeOf(Binding b)
        {
            if (b.Kind == BindKind.Instance) return b.Instance == null ? b.Contract : b.Instance.GetType();
            return b.Concrete;
        }

        // ------------------------------------------------------------------ resolving

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type contractType)
        {
            return Resolve(new InjectContext(this, contractType));
        }

        /// <summary>All bindings of T in this container and its parents (parents' first); empty if none.</summary>
        public List<T> ResolveAll<T>()
        {
            return ResolveAll(typeof(T)).Cast<T>().ToList();
        }

        public IList ResolveAll(Type contractType)
        {
            return ResolveAll(new InjectContext(this, contractType));
        }

        public IList ResolveAll(InjectContext context)
        {
            Type elementType = context.MemberType;
            IList result = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));

            List<DiContainer> chain = new List<DiContainer>();
            for (DiContainer c = this; c != null; c = c._parent)
            {
                chain.Add(c);
            }
            chain.Reverse();

            foreach (DiContainer c in chain)
            {
                foreach (Binding b in c.GetMatches(context))
                {
                    result.Add(Provide(b, context));
                }
            }
            return result;
        }

        public object Resolve(InjectContext context)
        {
            Type contract = context.MemberType;
            for (DiContainer c = this; c != null; c = c._parent)
            {
                List<Binding> matches = c.GetMatches(context);
                if (matches.Count == 0) continue;

                if (matches.Count > 1)
                {
                    int distinct = matches.Select(ProviderIdentity).Distinct().Count();
                    if (distinct > 1)
                    {
                        throw new ZenjectResolveException("Found " + matches.Count + " bindings of type '" + contract
                            + "' while building object of type '" + Describe(context.ObjectType)
                            + "'; expected one (inject a List<> to get all).");
                    }
                }
                return Provide(matches[0], context);
            }

            if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(List<>))
            {
                InjectContext all = new InjectContext(this, contract.GetGenericArguments()[0], context.ObjectType, context.MemberName, true);
                all.ObjectInstance = context.ObjectInstance;
                return ResolveAll(all);
            }

            if (context.Optional)
            {
                return contract.IsValueType ? Activator.CreateInstance(contract) : null;
            }

            throw new ZenjectResolveException("Unable to resolve type '" + contract + "'"
                + (context.MemberName != null ? " for member '" + context.MemberName + "'" : "")
                + " while building object of type '" + Describe(context.ObjectType) + "'.");
        }

        private static string Describe(Type objectType)
        {
            return objectType == null ? "(root)" : objectType.ToString();
        }

        private static object ProviderIdentity(Binding b)
        {
            switch (b.Kind)
            {
                case BindKind.Instance: return b.Instance ?? new object();
                case BindKind.Transient: return b;
                default: return Tuple.Create(b.Owner, b.SingletonKey);
            }
        }

        private List<Binding> GetMatches(InjectContext context)
        {
            List<Binding> matches = new List<Binding>();
            foreach (Binding b in _bindings)
            {
                if (b.Contract != context.MemberType) continue;
                if (b.Condition != null && !b.Condition(context)) continue;
                matches.Add(b);
            }
            return matches;
        }

        /// <summary>Gets the object of a binding found while resolving on this (the asking) container.</summary>
        private object Provide(Binding b, InjectContext context)
        {
            switch (b.Kind)
            {
                case BindKind.Instance:
                    return b.Instance;
                case BindKind.Transient:
                    return InstantiateInternal(b.Concrete);
                default:
                    return b.Owner.GetSingleton(b);
            }
        }

        private object GetSingleton(Binding b)
        {
            object key = b.SingletonKey;
            object instance;
            if (_singletons.TryGetValue(key, out instance)) return instance;

            if (!_singletonsInProgress.Add(key))
            {
                throw new ZenjectResolveException("Circular dependency while building singleton of type '" + b.Concrete + "'.");
            }
            try
            {
                // As in Zenject, the singleton is known once constructed, so [Inject] fields may
                // depend on it in a cycle; constructor parameters may not.
                instance = b.Kind == BindKind.PrefabResource ? CreateFromPrefabResource(b)
                    : InstantiateInternal(b.Concrete, constructed => _singletons[key] = constructed);
            }
            catch
            {
                _singletons.Remove(key);
                throw;
            }
            finally
            {
                _singletonsInProgress.Remove(key);
            }
            _singletons[key] = instance;
            _createdInOrder.Add(instance);
            return instance;
        }

        private object CreateFromPrefabResource(Binding b)
        {
            GameObject prefab = Resources.Load(b.ResourcePath) as GameObject;
            if (prefab == null)
            {
                throw new ZenjectResolveException("Could not load prefab resource '" + b.ResourcePath + "' for type '" + b.Concrete + "'.");
            }
            GameObject clone = InstantiatePrefab(true, prefab);
            object component = clone.GetComponent(b.Concrete);
            if (IsNull(component))
            {
                component = clone.GetComponentsInChildren<MonoBehaviour>(true).FirstOrDefault(x => b.Concrete.IsInstanceOfType(x));
            }
            if (IsNull(component))
            {
                throw new ZenjectResolveException("Prefab resource '" + b.ResourcePath + "' has no component of type '" + b.Concrete + "'.");
            }
            return component;
        }

        private static bool IsNull(object o)
        {
            return o == null || (o is UnityEngine.Object unityObject && unityObject == null);
        }

        // ------------------------------------------------------------------ instantiating and injecting

        public T Instantiate<T>()
        {
            return (T)Instantiate(typeof(T));
        }

        public object Instantiate(Type concreteType)
        {
            return InstantiateInternal(concreteType);
        }

        public GameObject InstantiatePrefab(GameObject prefab)
        {
            return InstantiatePrefab(false, prefab);
        }

        /// <summary>Clones the prefab and injects all its MonoBehaviours (inactive ones too if asked).</summary>
        public GameObject InstantiatePrefab(bool includeInactive, GameObject prefab)
        {
            GameObject clone = UnityEngine.Object.Instantiate(prefab) as GameObject;
            if (clone == null)
            {
                throw new ZenjectResolveException("Could not instantiate prefab '" + prefab + "'.");
            }
            foreach (MonoBehaviour behaviour in clone.GetComponentsInChildren<MonoBehaviour>(includeInactive))
            {
                if (behaviour != null)
                {
                    Inject(behaviour);
                }
            }
            return clone;
        }

        private object InstantiateInternal(Type concreteType, Action<object> constructed = null)
        {
            if (concreteType.IsAbstract || concreteType.IsInterface || concreteType.ContainsGenericParameters)
            {
                throw new ZenjectResolveException("Cannot instantiate abstract type '" + concreteType + "'.");
            }
            _depth++;
            try
            {
                if (_depth > MaxDepth)
                {
                    throw new ZenjectResolveException("Dependency chain too deep (circular transient dependency?) while building '" + concreteType + "'.");
                }
                ConstructorInfo ctor = concreteType.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault();

                object instance;
                if (ctor == null)
                {
                    instance = Activator.CreateInstance(concreteType, true);
                }
                else
                {
                    ParameterInfo[] parameters = ctor.GetParameters();
                    object[] args = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        args[i] = ResolveParameter(parameters[i], concreteType, null);
                    }
                    instance = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
                }
                if (constructed != null) constructed(instance);
                InjectInternal(instance, concreteType);
                return instance;
            }
            finally
            {
                _depth--;
            }
        }

        private object ResolveParameter(ParameterInfo parameter, Type objectType, object objectInstance)
        {
            bool optional = parameter.IsDefined(typeof(InjectOptionalAttribute), false) || parameter.HasDefaultValue;
            InjectContext context = new InjectContext(this, parameter.ParameterType, objectType, parameter.Name, optional);
            context.ObjectInstance = objectInstance;
            object value = Resolve(context);
            if (value == null && parameter.HasDefaultValue && !TryHasBinding(context))
            {
                return parameter.DefaultValue;
            }
            return value;
        }

        private bool TryHasBinding(InjectContext context)
        {
            for (DiContainer c = this; c != null; c = c._parent)
            {
                if (c.GetMatches(context).Count > 0) return true;
            }
            return false;
        }

        /// <summary>Fills [Inject]/[InjectOptional] fields and properties (base classes' private ones too), then calls [PostInject] methods.</summary>
        public void Inject(object injectable)
        {
            if (injectable == null) throw new ArgumentNullException("injectable");
            InjectInternal(injectable, injectable.GetType());
        }

        private void InjectInternal(object instance, Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            List<Type> hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Add(t);
            }
            hierarchy.Reverse();

            foreach (Type t in hierarchy)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    bool optional = field.IsDefined(typeof(InjectOptionalAttribute), false);
                    if (!optional && !field.IsDefined(typeof(InjectAttribute), false)) continue;
                    InjectContext context = new InjectContext(this, field.FieldType, type, field.Name, optional);
                    context.ObjectInstance = instance;
                    field.SetValue(instance, Resolve(context));
                }
                foreach (PropertyInfo property in t.GetProperties(flags))
                {
                    bool optional = property.IsDefined(typeof(InjectOptionalAttribute), false);
                    if (!optional && !property.IsDefined(typeof(InjectAttribute), false)) continue;
                    if (!property.CanWrite) continue;
                    InjectContext context = new InjectContext(this, property.PropertyType, type, property.Name, optional);
                    context.ObjectInstance = instance;
                    property.SetValue(instance, Resolve(context));
                }
            }

            foreach (Type t in hierarchy)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (!method.IsDefined(typeof(PostInjectAttribute), false)) continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] args = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        args[i] = ResolveParameter(parameters[i], type, instance);
                    }
                    method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
        }

        // ------------------------------------------------------------------ lifecycle (own bindings only)

        /// <summary>Distinct objects of this container's own bindings that are (or whose concrete type is) T.</summary>
        private List<object> OwnInstancesOf(Type lifecycleType, bool createMissing)
        {
            List<object> result = new List<object>();
            foreach (Binding b in _bindings.ToList())
            {
                bool applies = b.Contract == lifecycleType
                    || (b.IsCreatedByContainer && lifecycleType.IsAssignableFrom(b.Concrete));
                if (!applies) continue;

                object instance;
                if (b.Kind == BindKind.Instance)
                {
                    instance = b.Instance;
                }
                else if (b.Kind == BindKind.Transient)
                {
                    if (!createMissing) continue;
                    instance = InstantiateInternal(b.Concrete);
                }
                else if (createMissing)
                {
                    instance = GetSingleton(b);
                }
                else if (!_singletons.TryGetValue(b.SingletonKey, out instance))
                {
                    continue;
                }

                if (instance != null && lifecycleType.IsInstanceOfType(instance) && !result.Contains(instance))
                {
                    result.Add(instance);
                }
            }
            return result;
        }

        private List<T> SortByPriority<T>(List<object> instances)
        {
            return instances
                .Select((x, i) => new { x, i, p = GetPriority(x.GetType()) })
                .OrderBy(a => a.p)
                .ThenBy(a => a.i)
                .Select(a => (T)a.x)
                .ToList();
        }

        /// <summary>Constructs every IInitializable of this container's own bindings (no Initialize yet).</summary>
        public void ConstructInitializables()
        {
            if (_initializables == null)
            {
                _initializables = OwnInstancesOf(typeof(IInitializable), true);
            }
        }

        /// <summary>Constructs all own IInitializables first, then calls Initialize on each in priority order (lower first). Runs once.</summary>
        public void InitializeAll()
        {
            if (_initialized) return;
            _initialized = true;
            ConstructInitializables();
            foreach (IInitializable initializable in SortByPriority<IInitializable>(_initializables))
            {
                initializable.Initialize();
            }
        }

        /// <summary>Ticks every ITickable of this container's own bindings (list taken on the first call).</summary>
        public void TickAll()
        {
            if (_disposed) return;
            if (_tickables == null)
            {
                _tickables = SortByPriority<ITickable>(OwnInstancesOf(typeof(ITickable), true));
            }
            foreach (ITickable tickable in _tickables)
            {
                tickable.Tick();
            }
        }

        /// <summary>Disposes every IDisposable of this container's own bindings that was created. Runs once; the container stays usable for resolving.</summary>
        public void DisposeAll()
        {
            if (_disposed) return;
            _disposed = true;
            foreach (IDisposable disposable in SortByPriority<IDisposable>(OwnInstancesOf(typeof(IDisposable), false)))
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>Returned by Bind(Type): chooses how the contract is provided.</summary>
    public class Binder
    {
        protected readonly DiContainer Container;
        protected readonly Type ContractType;

        internal Binder(DiContainer container, Type contractType)
        {
            Container = container;
            ContractType = contractType;
        }

        internal ConditionBinder Add(BindKind kind, Type concreteType, object instance = null, string path = null)
        {
            if (concreteType != null && !ContractType.IsAssignableFrom(concreteType))
            {
                throw new ZenjectResolveException("Type '" + concreteType + "' does not derive from '" + ContractType + "'.");
            }
            Binding binding = new Binding
            {
                Contract = ContractType,
                Kind = kind,
                Concrete = concreteType,
                Instance = instance,
                ResourcePath = path,
            };
            Container.AddBinding(binding);
            return new ConditionBinder(binding);
        }

        public ConditionBinder ToSingle()
        {
            return Add(BindKind.Single, ContractType);
        }

        public ConditionBinder ToSingle(Type concreteType)
        {
            return Add(BindKind.Single, concreteType);
        }

        public ConditionBinder ToTransient()
        {
            return Add(BindKind.Transient, ContractType);
        }

        public ConditionBinder ToTransient(Type concreteType)
        {
            return Add(BindKind.Transient, concreteType);
        }

        public ConditionBinder ToSingleInstance(object instance)
        {
            return Add(BindKind.Instance, null, instance);
        }

        public ConditionBinder ToInstance(object instance)
        {
            return Add(BindKind.Instance, null, instance);
        }

        /// <summary>Loads the prefab from Resources once, clones it with injection, and provides its component.</summary>
        public ConditionBinder ToSinglePrefabResource(string resourcePath)
        {
            return Add(BindKind.PrefabResource, ContractType, null, resourcePath);
        }
    }

    /// <summary>Returned by Bind&lt;TContract&gt;().</summary>
    public class BinderGeneric<TContract> : Binder
    {
        internal BinderGeneric(DiContainer container, Type contractType) : base(container, contractType)
        {
        }

        public ConditionBinder ToSingle<TConcrete>() where TConcrete : TContract
        {
            return Add(BindKind.Single, typeof(TConcrete));
        }

        public ConditionBinder ToTransient<TConcrete>() where TConcrete : TContract
        {
            return Add(BindKind.Transient, typeof(TConcrete));
        }

        public ConditionBinder ToSingleInstance(TContract instance)
        {
            return Add(BindKind.Instance, null, instance);
        }

        public ConditionBinder ToInstance(TContract instance)
        {
            return Add(BindKind.Instance, null, instance);
        }
    }

    /// <summary>Restricts a binding to some injections.</summary>
    public class ConditionBinder
    {
        private readonly Binding _binding;

        internal ConditionBinder(Binding binding)
        {
            _binding = binding;
        }

        /// <summary>The binding applies only when the object being built is a T.</summary>
        public ConditionBinder WhenInjectedInto<T>()
        {
            return When(c => c.ObjectType != null && typeof(T).IsAssignableFrom(c.ObjectType));
        }

        public ConditionBinder When(BindingCondition condition)
        {
            _binding.Condition = condition;
            return this;
        }
    }
}
