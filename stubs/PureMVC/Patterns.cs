// Stand-in for PureMVC (C# standard port): Facade, Notification, Notifier, Proxy, Mediator, SimpleCommand.
using System;
using System.Collections.Generic;
using PureMVC.Core;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
	/// <summary>Front of the Controller, Model and View singletons (the game's GameFacade fronts the same ones).</summary>
	public class Facade : IFacade
	{
		protected static volatile IFacade m_instance;
		protected IController m_controller = Controller.Instance;
		protected IModel m_model = Model.Instance;
		protected IView m_view = View.Instance;

		/// <summary>
		/// Does nothing in this stub, whereas the library's constructor throws when an instance
		/// already exists and calls InitializeFacade. That method runs the InitializeModel,
		/// InitializeController and InitializeView hooks, which this class lacks; here the field
		/// initializers take the singletons instead.
		/// </summary>
		protected Facade() { }

		/// <summary>
		/// Creates the facade without the lock that the library's getter takes.
		/// </summary>
		public static IFacade Instance { get { return m_instance ?? (m_instance = new Facade()); } }

		/// <summary>Forgets the Facade, Controller, Model and View singletons, for a fresh boot (tests).</summary>
		public static void Reset()
		{
			m_instance = null;
			Controller.Reset();
			Model.Reset();
			View.Reset();
		}

		public virtual void RegisterProxy(IProxy proxy) { m_model.RegisterProxy(proxy); }
		public virtual IProxy RetrieveProxy(string proxyName) { return m_model.RetrieveProxy(proxyName); }
		public virtual IProxy RemoveProxy(string proxyName) { return m_model.RemoveProxy(proxyName); }
		public virtual bool HasProxy(string proxyName) { return m_model.HasProxy(proxyName); }
		public virtual void RegisterCommand(string notificationName, Type commandType) { m_controller.RegisterCommand(notificationName, commandType); }
		public virtual void RemoveCommand(string notificationName) { m_controller.RemoveCommand(notificationName); }
		public virtual bool HasCommand(string notificationName) { return m_controller.HasCommand(notificationName); }
		public virtual void RegisterMediator(IMediator mediator) { m_view.RegisterMediator(mediator); }
		public virtual IMediator RetrieveMediator(string mediatorName) { return m_view.RetrieveMediator(mediatorName); }
		public virtual IMediator RemoveMediator(string mediatorName) { return m_view.RemoveMediator(mediatorName); }
		public virtual bool HasMediator(string mediatorName) { return m_view.HasMediator(mediatorName); }
		public virtual void NotifyObservers(INotification notification) { m_view.NotifyObservers(notification); }
		public virtual void SendNotification(string notificationName) { NotifyObservers(new Notification(notificationName)); }
		public virtual void SendNotification(string notificationName, object body) { NotifyObservers(new Notification(notificationName, body)); }
		public virtual void SendNotification(string notificationName, object body, string type) { NotifyObservers(new Notification(notificationName, body, type)); }
	}

	public class Notification : INotification
	{
		public Notification(string name) : this(name, null, null) { }
		public Notification(string name, object body) : this(name, body, null) { }
		public Notification(string name, object body, string type) { Name = name; Body = body; Type = type; }

		public virtual string Name { get; private set; }
		public virtual object Body { get; set; }
		public virtual string Type { get; set; }
	}

	/// <summary>Base of proxies, mediators and commands: sends notifications through the Facade.</summary>
	public class Notifier : INotifier
	{
		protected IFacade Facade { get { return PureMVC.Patterns.Facade.Instance; } }

		public virtual void SendNotification(string notificationName) { Facade.SendNotification(notificationName); }
		public virtual void SendNotification(string notificationName, object body) { Facade.SendNotification(notificationName, body); }
		public virtual void SendNotification(string notificationName, object body, string type) { Facade.SendNotification(notificationName, body, type); }
	}

	public class SimpleCommand : Notifier, ICommand
	{
		public virtual void Execute(INotification notification) { }
	}

	public class Proxy : Notifier, IProxy
	{
		public const string NAME = "Proxy";
		protected string m_proxyName;
		protected object m_data;

		public Proxy() : this(NAME, null) { }
		public Proxy(string proxyName) : this(proxyName, null) { }
		public Proxy(string proxyName, object data) { m_proxyName = proxyName ?? NAME; m_data = data; }

		public virtual string ProxyName { get { return m_proxyName; } }
		public virtual object Data { get { return m_data; } set { m_data = value; } }
		public virtual void OnRegister() { }
		public virtual void OnRemove() { }
	}

	public class Mediator : Notifier, IMediator
	{
		public const string NAME = "Mediator";
		protected string m_mediatorName;
		protected object m_viewComponent;

		public Mediator() : this(NAME, null) { }
		public Mediator(string mediatorName) : this(mediatorName, null) { }
		public Mediator(string mediatorName, object viewComponent) { m_mediatorName = mediatorName ?? NAME; m_viewComponent = viewComponent; }

		public virtual string MediatorName { get { return m_mediatorName; } }
		public virtual object ViewComponent { get { return m_viewComponent; } set { m_viewComponent = value; } }
		public virtual IList<string> ListNotificationInterests() { return new List<string>(); }
		public virtual void HandleNotification(INotification notification) { }
		public virtual void OnRegister() { }
		public virtual void OnRemove() { }
	}
}
