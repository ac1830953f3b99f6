// Stand-in for the Composite UI Application Block (CAB): the work item with its services, items,
// event topics and workspaces, the module start and the attributes the module uses. It holds only
// what the module, its start and the example shell call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    public class WorkItem
    {
        public WorkItem()
        {
            Services = new ServiceCollection(this);
            Items = new ManagedObjectCollection(this);
        }

        public ServiceCollection Services { get; }

        public ManagedObjectCollection Items { get; }

        public EventTopicCollection EventTopics { get; } = new EventTopicCollection();

        public Dictionary<string, IWorkspace> Workspaces { get; } = new Dictionary<string, IWorkspace>();

        /// <summary>The shell builds a single work item, so it is its own root.</summary>
        public WorkItem RootWorkItem => this;

        /// <summary>
        /// Creates an object and injects it: [CreateNew] properties get a new built item,
        /// [ServiceDependency] properties this work item or the service of their type, and
        /// [EventSubscription] methods join their topic.
        /// </summary>
        internal object Build(Type type)
        {
            // Activator.CreateInstance needs a public parameterless constructor, so the
            // constructor injection that ObjectBuilder offers in CAB is not available in this
            // stub.
            object built = Activator.CreateInstance(type);

            foreach (PropertyInfo property in type.GetProperties())
            {
                // A [ServiceDependency] property whose type is not WorkItem and is not registered
                // gets null here, whereas CAB throws for a missing required service.
                if (property.IsDefined(typeof(CreateNewAttribute), true))
                    property.SetValue(built, Items.AddNew(property.PropertyType));
                else if (property.IsDefined(typeof(ServiceDependencyAttribute), true))
                    property.SetValue(built, property.PropertyType == typeof(WorkItem) ? this : Services.Get(property.PropertyType));
            }

            foreach (MethodInfo method in type.GetMethods())
                foreach (EventSubscriptionAttribute subscription in method.GetCustomAttributes(typeof(EventSubscriptionAttribute), true))
                    EventTopics[subscription.Topic].AddSubscription(built, method);

            return built;
        }
    }

    public class ServiceCollection
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly WorkItem workItem;

        internal ServiceCollection(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        public TService Get<TService>() => (TService)Get(typeof(TService));

        internal object Get(Type type) => services.TryGetValue(type, out object service) ? service : null;

        public void Add<TService>(TService service) => services.Add(typeof(TService), service);

        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            var service = (TService)workItem.Build(typeof(TService));
            services.Add(typeof(TRegisterAs), service);
            return service;
        }
    }

    public class ManagedObjectCollection : IEnumerable<object>
    {
        private readonly List<object> items = new List<object>();
        private readonly WorkItem workItem;

        internal ManagedObjectCollection(WorkItem workItem)
        {
            this.workItem = workItem;
        }

        public TItem AddNew<TItem>() => (TItem)AddNew(typeof(TItem));

        internal object AddNew(Type type)
        {
            object item = workItem.Build(type);
            items.Add(item);
            return item;
        }

        public IEnumerator<object> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class EventTopicCollection
    {
        private readonly Dictionary<string, EventTopic> topics = new Dictionary<string, EventTopic>();

        public EventTopic this[string name]
        {
            get
            {
                if (!topics.TryGetValue(name, out EventTopic topic))
                    topics.Add(name, topic = new EventTopic());
                return topic;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ServiceDependencyAttribute : Attribute
    {
    }

    /// <summary>A module's start: the shell builds it in its work item and calls Load.</summary>
    public class ModuleInit
    {
        public virtual void Load()
        {
        }
    }
}

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum ThreadOption { UserInterface }

    public enum PublicationScope { Global }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        /// <summary>
        /// The thread option is dropped. Fire calls the handler directly unless the subscriber is
        /// itself a control that needs Invoke, whereas CAB's UserInterface option runs the handler
        /// on the UI thread whatever the subscriber is.
        /// </summary>
        public EventSubscriptionAttribute(string topic, ThreadOption thread)
        {
            Topic = topic;
        }

        public string Topic { get; }
    }

    public class EventTopic
    {
        private readonly List<KeyValuePair<object, MethodInfo>> subscriptions = new List<KeyValuePair<object, MethodInfo>>();

        internal void AddSubscription(object subscriber, MethodInfo handler)
        {
            subscriptions.Add(new KeyValuePair<object, MethodInfo>(subscriber, handler));
        }

        /// <summary>Calls each subscriber with (sender, e), on the UI thread of a control subscriber.</summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            foreach (var subscription in subscriptions.ToArray())
            {
                Action call = () => subscription.Value.Invoke(subscription.Key, new object[] { sender, e });
                if (subscription.Key is Control control && control.InvokeRequired)
                    control.Invoke(call);
                else
                    call();
            }
        }
    }
}

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SmartPartAttribute : Attribute
    {
    }

    public interface ISmartPartInfo
    {
    }

    public interface ISmartPartInfoProvider
    {
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
    }

    public interface IWorkspace
    {
        void Show(object smartPart);

        void Close(object smartPart);
    }
}

namespace Microsoft.Practices.CompositeUI.Utility
{
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; }
    }
}

namespace Microsoft.Practices.ObjectBuilder
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CreateNewAttribute : Attribute
    {
    }
}
