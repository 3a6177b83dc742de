/*
 * Base for Xamarin.Forms behaviors that keeps the element it is attached to and mirrors that
 * element's BindingContext, so bindings set on the behavior resolve against the same data.
 * Attaching subscribes to BindingContextChanged; detaching unsubscribes and clears
 * AssociatedObject.
 */
using Xamarin.Forms;

namespace MiteDex.Helper.Behaviors;

public class BehaviorBase<T> : Behavior<T> where T : BindableObject
{
    #region Properties

    public T AssociatedObject { get; private set; }

    #endregion

    #region Methods

    protected override void OnAttachedTo(T bindable)
    {
        base.OnAttachedTo(bindable);
        AssociatedObject = bindable;
        // Only a non-null context is copied at attach time; later changes arrive through the event
        // handler.
        if (bindable.BindingContext != null)
            BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnBindingContextChanged;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        BindingContext = AssociatedObject.BindingContext;
    }

    protected override void OnDetachingFrom(T bindable)
    {
        base.OnDetachingFrom(bindable);

        // Without unsubscribing, the element's event would keep this behavior reachable after
        // removal.
        bindable.BindingContextChanged -= OnBindingContextChanged;
        AssociatedObject = null;
    }

    private void OnBindingContextChanged(object sender, System.EventArgs e) => OnBindingContextChanged();

    #endregion
}
