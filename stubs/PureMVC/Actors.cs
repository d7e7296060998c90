// Stand-in for the PureMVC framework (old C# port), written from the calls in src/.

using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";

        protected string m_mediatorName;
        protected object m_viewComponent;

        public Mediator() : this(NAME, null) { }
        public Mediator(string mediatorName) : this(mediatorName, null) { }
        public Mediator(string mediatorName, object viewComponent)
        {
            m_mediatorName = mediatorName ?? NAME;
            m_viewComponent = viewComponent;
        }

        public virtual string MediatorName { get { return m_mediatorName; } }

        public virtual object ViewComponent
        {
            get { return m_viewComponent; }
            set { m_viewComponent = value; }
        }

        public virtual IList<string> ListNotificationInterests() { return new List<string>(); }
        public virtual void HandleNotification(INotification notification) { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class Proxy : Notifier, IProxy
    {
        public const string NAME = "Proxy";

        protected string m_proxyName;
        protected object m_data;

        public Proxy() : this(NAME, null) { }
        public Proxy(string proxyName) : this(proxyName, null) { }
        public Proxy(string proxyName, object data)
        {
            m_proxyName = proxyName ?? NAME;
            m_data = data;
        }

        public virtual string ProxyName { get { return m_proxyName; } }

        public virtual object Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
    }

    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification) { }
    }
}
