/*
 * Turns a view's event, named in EventName, into a run of Command. Attaching finds the event by
 * reflection and hooks a delegate to OnEvent. Detaching unhooks that same delegate. Each firing
 * passes the event args, converted first when Converter is set, to the command if it can execute.
 * EventName is read only when the behavior attaches, so changing it afterwards has no effect.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace MiteDex.Helper.Behaviors;

/// <summary>
/// Runs Command when the named event of the attached view fires, passing the event args through
/// Converter when one is set.
/// </summary>
public class EventToCommandBehavior : BehaviorBase<View>
{
    #region Attributes

    public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    #endregion

    #region Properties

    public string EventName { get => (string)GetValue(EventNameProperty); set => SetValue(EventNameProperty, value); }

    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    public IValueConverter Converter { get; set; }

    #endregion

    #region Fields

    private Delegate _eventHandler;

    private EventInfo _eventInfo;

    #endregion

    #region Methods

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);

        // The event is looked up by name, e.g. "ItemTapped" on a ListView.
        _eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
        // OnEvent's (object, object) signature lets one method serve any event whose arguments are
        // reference types, such as EventHandler<ItemTappedEventArgs>, because CreateDelegate
        // accepts the wider parameter types.
        var methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
        _eventHandler = methodInfo.CreateDelegate(_eventInfo.EventHandlerType, this);
        _eventInfo.AddEventHandler(bindable, _eventHandler);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        _eventInfo?.RemoveEventHandler(bindable, _eventHandler);
        _eventHandler = null;
        _eventInfo = null;

        base.OnDetachingFrom(bindable);
    }

    private void OnEvent(object sender, object eventArgs)
    {
        if (Command == null)
            return;

        // A converter that returns null falls back to the raw event args, so the command never
        // gets null from the converter.
        var parameter = Converter?.Convert(eventArgs, typeof(object), null, null) ?? eventArgs;

        if (Command.CanExecute(parameter))
            Command.Execute(parameter);
    }

    #endregion
}
