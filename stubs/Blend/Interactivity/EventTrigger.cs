// Stand-in for the Blend SDK's System.Windows.Interactivity.EventTrigger: hooks the event named
// EventName on the element it is attached to and runs its actions each time the event is raised.
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public class EventTrigger
    {
        private DependencyObject associatedObject;

        public string EventName { get; set; }

        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        internal void Attach(DependencyObject obj)
        {
            EventInfo eventInfo = obj.GetType().GetEvent(EventName);
            if (eventInfo == null)
                throw new ArgumentException("The element " + obj.GetType().Name + " has no event " + EventName + ".");
            associatedObject = obj;
            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(obj, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (TriggerAction action in Actions)
                action.Invoke(associatedObject);
        }
    }
}
