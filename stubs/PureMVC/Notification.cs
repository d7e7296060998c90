// Stand-in for the PureMVC framework (old C# port), written from the calls in src/.

using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        private readonly string name;

        public Notification(string name) : this(name, null, null) { }
        public Notification(string name, object body) : this(name, body, null) { }
        public Notification(string name, object body, string type)
        {
            this.name = name;
            Body = body;
            Type = type;
        }

        public string Name { get { return name; } }
        public object Body { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Puts everything on one line, unlike PureMVC's Notification, which puts the name, body
        /// and type on separate lines.
        /// </summary>
        public override string ToString()
        {
            return "Notification " + name
                + " (body: " + (Body == null ? "null" : Body.ToString())
                + ", type: " + (Type ?? "null") + ")";
        }
    }

    public class Notifier : INotifier
    {
        protected IFacade Facade
        {
            get { return PureMVC.Patterns.Facade.SharedInstance; }
        }

        public void SendNotification(string name) { Facade.SendNotification(name, null, null); }
        public void SendNotification(string name, object body) { Facade.SendNotification(name, body, null); }
        public void SendNotification(string name, object body, string type) { Facade.SendNotification(name, body, type); }
    }
}
