// Stand-in for the Blend SDK's System.Windows.Interactivity.Interaction: the attached, get-only
// Interaction.Triggers collection. A trigger added to it is attached to the element that owns it.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(ObservableCollection<EventTrigger>), typeof(Interaction), new PropertyMetadata(null));

        public static ObservableCollection<EventTrigger> GetTriggers(DependencyObject obj)
        {
            ObservableCollection<EventTrigger> triggers = (ObservableCollection<EventTrigger>)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new ObservableCollection<EventTrigger>();
                triggers.CollectionChanged += (sender, e) =>
                {
                    // Only additions are handled here; unlike the Blend SDK, which detaches a
                    // trigger removed from the collection, a removed trigger stays hooked.
                    if (e.Action == NotifyCollectionChangedAction.Add)
                        foreach (EventTrigger trigger in e.NewItems)
                            trigger.Attach(obj);
                };
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }
}
