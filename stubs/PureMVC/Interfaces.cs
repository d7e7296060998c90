// Stand-in for the PureMVC framework (old C# port), written from the calls in src/.

using System;
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
        string ToString();
    }

    public interface INotifier
    {
        void SendNotification(string name);
        void SendNotification(string name, object body);
        void SendNotification(string name, object body, string type);
    }

    public interface ICommand
    {
        void Execute(INotification notification);
    }

    public interface IMediator
    {
        string MediatorName { get; }
        object ViewComponent { get; set; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface IProxy
    {
        string ProxyName { get; }
        object Data { get; set; }
        void OnRegister();
        void OnRemove();
    }

    public interface IFacade : INotifier
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        IProxy RemoveProxy(string proxyName);
        bool HasProxy(string proxyName);

        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);

        void RegisterCommand(string notificationName, Type commandType);
        void RemoveCommand(string notificationName);
        bool HasCommand(string notificationName);

        void NotifyObservers(INotification notification);
    }
}
