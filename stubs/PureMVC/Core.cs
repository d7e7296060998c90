// Stand-in for the PureMVC framework (old C# port), written from the calls in src/.

using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
    // One listener for one notification name. Active turns false when it is unhooked,
    // so a delivery already running over a copy of the list skips it.
    internal class Observer
    {
        public readonly Action<INotification> Callback;
        public readonly object Context;
        public bool Active = true;

        public Observer(Action<INotification> callback, object context)
        {
            Callback = callback;
            Context = context;
        }
    }

    internal class Model
    {
        private readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();

        public void RegisterProxy(IProxy proxy)
        {
            proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string name)
        {
            IProxy proxy;
            if (name != null && proxies.TryGetValue(name, out proxy))
                return proxy;
            return null;
        }

        public bool HasProxy(string name)
        {
            return name != null && proxies.ContainsKey(name);
        }

        public IProxy RemoveProxy(string name)
        {
            IProxy proxy = RetrieveProxy(name);
            if (proxy == null)
                return null;
            proxies.Remove(name);
            proxy.OnRemove();
            return proxy;
        }
    }

    internal class View
    {
        private readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
        private readonly Dictionary<string, List<Observer>> observers = new Dictionary<string, List<Observer>>();

        public void RegisterObserver(string name, Observer observer)
        {
            List<Observer> list;
            if (!observers.TryGetValue(name, out list))
            {
                list = new List<Observer>();
                observers[name] = list;
            }
            list.Add(observer);
        }

        public void RemoveObserver(string name, object context)
        {
            List<Observer> list;
            if (name == null || !observers.TryGetValue(name, out list))
                return;
            // Removes every observer of this context under the name, whereas PureMVC's View
            // removes only the first one it finds and stops.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Context == context)
                {
                    list[i].Active = false;
                    list.RemoveAt(i);
                }
            }
            if (list.Count == 0)
                observers.Remove(name);
        }

        public void NotifyObservers(INotification note)
        {
            List<Observer> list;
            if (note.Name == null || !observers.TryGetValue(note.Name, out list))
                return;
            Observer[] copy = list.ToArray();
            foreach (Observer observer in copy)
            {
                // In PureMVC an observer removed during a delivery still gets that notification
                // from the copied list; here the Active check skips it.
                if (observer.Active)
                    observer.Callback(note);
            }
        }

        public void RegisterMediator(IMediator mediator)
        {
            string name = mediator.MediatorName;
            if (mediators.ContainsKey(name))
                return;
            mediators[name] = mediator;
            IList<string> interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (string interest in interests)
                {
                    if (interest != null)
                        RegisterObserver(interest, new Observer(mediator.HandleNotification, mediator));
                }
            }
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string name)
        {
            IMediator mediator;
            if (name != null && mediators.TryGetValue(name, out mediator))
                return mediator;
            return null;
        }

        public bool HasMediator(string name)
        {
            return name != null && mediators.ContainsKey(name);
        }

        public IMediator RemoveMediator(string name)
        {
            IMediator mediator = RetrieveMediator(name);
            if (mediator == null)
                return null;
            foreach (string key in new List<string>(observers.Keys))
                RemoveObserver(key, mediator);
            mediators.Remove(name);
            mediator.OnRemove();
            return mediator;
        }
    }

    internal class Controller
    {
        private readonly View view;
        private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();

        public Controller(View view)
        {
            this.view = view;
        }

        public void RegisterCommand(string name, Type commandType)
        {
            if (!commands.ContainsKey(name))
                view.RegisterObserver(name, new Observer(ExecuteCommand, this));
            commands[name] = commandType;
        }

        public void ExecuteCommand(INotification note)
        {
            Type commandType;
            if (!commands.TryGetValue(note.Name, out commandType))
                return;
            ICommand command = (ICommand)Activator.CreateInstance(commandType);
            command.Execute(note);
        }

        public bool HasCommand(string name)
        {
            return name != null && commands.ContainsKey(name);
        }

        public void RemoveCommand(string name)
        {
            if (!HasCommand(name))
                return;
            view.RemoveObserver(name, this);
            commands.Remove(name);
        }
    }
}
