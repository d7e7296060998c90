// Stand-in for the PureMVC framework (old C# port), written from the calls in src/.

using System;
using PureMVC.Core;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Facade : IFacade
    {
        protected static volatile IFacade m_instance;
        protected static readonly object m_staticSyncRoot = new object();

        private readonly Model model;
        private readonly View view;
        private readonly Controller controller;

        /// <summary>
        /// The Model, View and Controller are made here for this facade alone, whereas PureMVC's
        /// Facade gets shared singletons through the overridable InitializeModel,
        /// InitializeController and InitializeView.
        /// </summary>
        protected Facade()
        {
            model = new Model();
            view = new View();
            controller = new Controller(view);
        }

        // The shared facade for Notifier; a plain Facade is made only if nothing set one first.
        internal static IFacade SharedInstance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_staticSyncRoot)
                    {
                        if (m_instance == null)
                            m_instance = new Facade();
                    }
                }
                return m_instance;
            }
        }

        public void RegisterProxy(IProxy proxy) { model.RegisterProxy(proxy); }
        public IProxy RetrieveProxy(string proxyName) { return model.RetrieveProxy(proxyName); }
        public IProxy RemoveProxy(string proxyName) { return model.RemoveProxy(proxyName); }
        public bool HasProxy(string proxyName) { return model.HasProxy(proxyName); }

        public void RegisterMediator(IMediator mediator) { view.RegisterMediator(mediator); }
        public IMediator RetrieveMediator(string mediatorName) { return view.RetrieveMediator(mediatorName); }
        public IMediator RemoveMediator(string mediatorName) { return view.RemoveMediator(mediatorName); }
        public bool HasMediator(string mediatorName) { return view.HasMediator(mediatorName); }

        public void RegisterCommand(string notificationName, Type commandType) { controller.RegisterCommand(notificationName, commandType); }
        public void RemoveCommand(string notificationName) { controller.RemoveCommand(notificationName); }
        public bool HasCommand(string notificationName) { return controller.HasCommand(notificationName); }

        public void NotifyObservers(INotification notification) { view.NotifyObservers(notification); }

        public void SendNotification(string name) { SendNotification(name, null, null); }
        public void SendNotification(string name, object body) { SendNotification(name, body, null); }
        public void SendNotification(string name, object body, string type)
        {
            NotifyObservers(new Notification(name, body, type));
        }
    }
}
