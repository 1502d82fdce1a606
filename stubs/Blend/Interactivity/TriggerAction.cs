// Stand-in for the Blend SDK's System.Windows.Interactivity.TriggerAction: what a trigger runs.
namespace System.Windows.Interactivity
{
    public abstract class TriggerAction
    {
        /// <summary>
        /// Runs the action for the element the trigger is attached to.
        /// </summary>
        protected internal abstract void Invoke(DependencyObject associatedObject);
    }
}
