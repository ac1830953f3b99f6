// Stand-in for the DevExpress scheduler storage: the appointments and resources bound to data
// lists through their field mappings, and the appointment labels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraScheduler
{
    public class SchedulerStorage : Component, ISupportInitialize
    {
        public SchedulerStorage(IContainer container)
        {
            container.Add(this);
        }

        public AppointmentDependencyStorage AppointmentDependencies { get; } = new AppointmentDependencyStorage();

        public AppointmentStorage Appointments { get; } = new AppointmentStorage();

        public ResourceStorage Resources { get; } = new ResourceStorage();

        /// <summary>
        /// Nothing in this stub raises these three events, unlike DevExpress, whose storage raises
        /// them after appointments are inserted, changed or deleted.
        /// </summary>
        public event PersistentObjectsEventHandler AppointmentsInserted;

        public event PersistentObjectsEventHandler AppointmentsChanged;

        public event PersistentObjectsEventHandler AppointmentsDeleted;

        public void SetAppointmentId(Appointment appointment, object id)
        {
            appointment.Id = id;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A bound data list: Changed is raised when it is set and on each change of its rows.</summary>
    public class BoundStorage
    {
        private object dataSource;

        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                if (value is IBindingList list)
                    list.ListChanged += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        internal event EventHandler Changed;

        internal IEnumerable<object> Rows => (dataSource as IList)?.Cast<object>() ?? Enumerable.Empty<object>();
    }

    public class AppointmentStorage : BoundStorage
    {
        public bool CommitIdToDataSource { get; set; }

        public List<AppointmentLabel> Labels { get; } = new List<AppointmentLabel>();

        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();

        internal List<Appointment> Build() => Rows.Select(row => new Appointment
        {
            Id = DataField.Get(row, Mappings.AppointmentId),
            ResourceId = DataField.Get(row, Mappings.ResourceId),
            Start = (DateTime)DataField.Get(row, Mappings.Start),
            End = (DateTime)DataField.Get(row, Mappings.End),
            Label = Convert.ToInt32(DataField.Get(row, Mappings.Label)),
            Subject = Convert.ToString(DataField.Get(row, Mappings.Subject))
        }).ToList();
    }

    public class ResourceStorage : BoundStorage
    {
        public List<ResourceCustomFieldMapping> CustomFieldMappings { get; } = new List<ResourceCustomFieldMapping>();

        public ResourceMappingInfo Mappings { get; } = new ResourceMappingInfo();
    }

    public class AppointmentDependencyStorage
    {
        public AppointmentDependencyMappingInfo Mappings { get; } = new AppointmentDependencyMappingInfo();
    }

    public class AppointmentMappingInfo
    {
        public string AllDay { get; set; }

        public string AppointmentId { get; set; }

        public string Description { get; set; }

        public string End { get; set; }

        public string Label { get; set; }

        public string Location { get; set; }

        public string RecurrenceInfo { get; set; }

        public string ReminderInfo { get; set; }

        public string ResourceId { get; set; }

        public string Start { get; set; }

        public string Subject { get; set; }

        public string Type { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Caption { get; set; }

        public string Id { get; set; }

        public string ParentId { get; set; }
    }

    public class AppointmentDependencyMappingInfo
    {
        public string DependentId { get; set; }

        public string ParentId { get; set; }

        public string Type { get; set; }
    }

    public class ResourceCustomFieldMapping
    {
        /// <summary>
        /// Both arguments are ignored in this stub, unlike DevExpress, where the mapping keeps its
        /// name and the data member it maps.
        /// </summary>
        public ResourceCustomFieldMapping(string name, string member)
        {
        }
    }

    public class AppointmentLabel
    {
        /// <summary>
        /// Only the color is kept in this stub; DevExpress also keeps the display name and the menu
        /// caption.
        /// </summary>
        public AppointmentLabel(Color color, string displayName, string menuCaption)
        {
            Color = color;
        }

        internal Color Color { get; }
    }

    public class Appointment
    {
        internal object Id { get; set; }

        internal object ResourceId { get; set; }

        public DateTime Start { get; internal set; }

        public DateTime End { get; internal set; }

        internal int Label { get; set; }

        internal string Subject { get; set; }
    }

    public class AppointmentBaseCollection : List<Appointment>
    {
    }

    public class PersistentObjectsEventArgs : EventArgs
    {
        public List<object> Objects { get; } = new List<object>();
    }

    public delegate void PersistentObjectsEventHandler(object sender, PersistentObjectsEventArgs e);
}
