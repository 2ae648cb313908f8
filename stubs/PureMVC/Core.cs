// Stand-in for PureMVC (C# standard port): the Controller, Model and View singletons.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
	/// <summary>Maps notification names to command types; a new command runs on each such notification.</summary>
	public class Controller : IController
	{
		protected static volatile IController m_instance;
		protected IView m_view = View.Instance;
		protected readonly Dictionary<string, Type> m_commandMap = new Dictionary<string, Type>();

		/// <summary>
		/// The instance is created here without a lock, and no method of this class locks either,
		/// whereas the library's getter takes a lock and checks twice, and its methods lock their
		/// maps.
		/// </summary>
		public static IController Instance { get { return m_instance ?? (m_instance = new Controller()); } }

		/// <summary>Forgets the singleton (a fresh boot makes a new one).</summary>
		internal static void Reset() { m_instance = null; }

		public virtual void ExecuteCommand(INotification notification)
		{
			Type commandType;
			// A mapped type that does not implement ICommand throws InvalidCastException in this
			// stub, whereas the library checks the new object with is and skips it silently.
			if (!m_commandMap.TryGetValue(notification.Name, out commandType)) return;
			((ICommand)Activator.CreateInstance(commandType)).Execute(notification);
		}

		public virtual void RegisterCommand(string notificationName, Type commandType)
		{
			if (!m_commandMap.ContainsKey(notificationName)) m_view.RegisterObserver(notificationName, ExecuteCommand, this);
			m_commandMap[notificationName] = commandType;
		}

		public virtual bool HasCommand(string notificationName) { return m_commandMap.ContainsKey(notificationName); }

		public virtual void RemoveCommand(string notificationName)
		{
			if (!m_commandMap.Remove(notificationName)) return;
			m_view.RemoveObserver(notificationName, this);
		}
	}

	/// <summary>Holds the proxies by name.</summary>
	public class Model : IModel
	{
		protected static volatile IModel m_instance;
		protected readonly Dictionary<string, IProxy> m_proxyMap = new Dictionary<string, IProxy>();

		public static IModel Instance { get { return m_instance ?? (m_instance = new Model()); } }

		internal static void Reset() { m_instance = null; }

		public virtual void RegisterProxy(IProxy proxy)
		{
			m_proxyMap[proxy.ProxyName] = proxy;
			proxy.OnRegister();
		}

		public virtual IProxy RetrieveProxy(string proxyName)
		{
			IProxy proxy;
			return proxyName != null && m_proxyMap.TryGetValue(proxyName, out proxy) ? proxy : null;
		}

		public virtual bool HasProxy(string proxyName) { return proxyName != null && m_proxyMap.ContainsKey(proxyName); }

		public virtual IProxy RemoveProxy(string proxyName)
		{
			IProxy proxy = RetrieveProxy(proxyName);
			if (proxy == null) return null;
			m_proxyMap.Remove(proxyName);
			proxy.OnRemove();
			return proxy;
		}
	}

	/// <summary>Holds the mediators and the observers of each notification name.</summary>
	public class View : IView
	{
		protected static volatile IView m_instance;
		protected readonly Dictionary<string, IMediator> m_mediatorMap = new Dictionary<string, IMediator>();
		protected readonly Dictionary<string, List<KeyValuePair<object, Action<INotification>>>> m_observerMap =
			new Dictionary<string, List<KeyValuePair<object, Action<INotification>>>>();

		public static IView Instance { get { return m_instance ?? (m_instance = new View()); } }

		internal static void Reset() { m_instance = null; }

		public virtual void RegisterObserver(string notificationName, Action<INotification> observer, object context)
		{
			List<KeyValuePair<object, Action<INotification>>> observers;
			if (!m_observerMap.TryGetValue(notificationName, out observers))
				m_observerMap[notificationName] = observers = new List<KeyValuePair<object, Action<INotification>>>();
			observers.Add(new KeyValuePair<object, Action<INotification>>(context, observer));
		}

		public virtual void RemoveObserver(string notificationName, object context)
		{
			List<KeyValuePair<object, Action<INotification>>> observers;
			if (!m_observerMap.TryGetValue(notificationName, out observers)) return;
			// Every observer registered with this context is removed in this stub, whereas the
			// library removes only the first match and stops.
			observers.RemoveAll(o => o.Key == context);
			if (observers.Count == 0) m_observerMap.Remove(notificationName);
		}

		/// <summary>Calls every observer of the name; a copy of the list, so observers may (un)register meanwhile.</summary>
		public virtual void NotifyObservers(INotification notification)
		{
			List<KeyValuePair<object, Action<INotification>>> observers;
			if (!m_observerMap.TryGetValue(notification.Name, out observers)) return;
			foreach (KeyValuePair<object, Action<INotification>> observer in observers.ToArray()) observer.Value(notification);
		}

		public virtual void RegisterMediator(IMediator mediator)
		{
			if (m_mediatorMap.ContainsKey(mediator.MediatorName)) return;
			m_mediatorMap[mediator.MediatorName] = mediator;
			IList<string> interests = mediator.ListNotificationInterests();
			if (interests != null)
				foreach (string name in interests) RegisterObserver(name, mediator.HandleNotification, mediator);
			mediator.OnRegister();
		}

		public virtual IMediator RetrieveMediator(string mediatorName)
		{
			IMediator mediator;
			return mediatorName != null && m_mediatorMap.TryGetValue(mediatorName, out mediator) ? mediator : null;
		}

		public virtual bool HasMediator(string mediatorName) { return mediatorName != null && m_mediatorMap.ContainsKey(mediatorName); }

		public virtual IMediator RemoveMediator(string mediatorName)
		{
			IMediator mediator = RetrieveMediator(mediatorName);
			if (mediator == null) return null;
			IList<string> interests = mediator.ListNotificationInterests();
			if (interests != null)
				foreach (string name in interests) RemoveObserver(name, mediator);
			m_mediatorMap.Remove(mediatorName);
			mediator.OnRemove();
			return mediator;
		}
	}
}
