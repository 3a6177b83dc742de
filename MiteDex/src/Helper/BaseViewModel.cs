/*
 * Stores bindable property values in a per-instance dictionary keyed by the calling property's
 * name, and raises PropertyChanged only when a value changes. Two commands route their parameter
 * by runtime type to overridable hooks: Action does this synchronously through PerformAction, and
 * ActionAsync goes through PerformActionAsync and SwitchToAction. Both commands set IsExecuting
 * for the length of the call. Both report that they cannot execute while it is set or while the
 * shared activity indicator is active. Every hook except NavigateAction throws unless a subclass
 * overrides it.
 */
using MiteDex.Enums;
using MiteDex.Helper.MarkupExtensions;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace MiteDex.Helper
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region Events / Icommands

        public ICommand Action { get; set; }
        public ICommand ActionAsync { get; set; }

        #endregion Events / Icommands

        #region Contructor

        public BaseViewModel()
        {
            // The finally resets IsExecuting even when a hook throws; without it the canExecute
            // check would keep both commands disabled.
            Action = new Command(obj =>
            {
                IsExecuting = true;
                try
                {
                    PerformAction(obj);
                }
                finally
                {
                    IsExecuting = false;
                }
            },
            obj => !MarkupExtensions.ActivityIndicator.Instance.IsActive && !IsExecuting);

            ActionAsync = new Command(async obj =>
            {
                // A throw still goes up, but IsExecuting is reset first so both commands run again.
                IsExecuting = true;
                try
                {
                    // ConfigureAwait(true) resumes on the captured context, so the finally block
                    // and the IsExecuting change notification run back on the context the command
                    // started on.
                    await PerformActionAsync(obj).ConfigureAwait(true);
                }
                finally
                {
                    IsExecuting = false;
                }
            },
            obj => !MarkupExtensions.ActivityIndicator.Instance.IsActive && !IsExecuting);
        }

        #endregion Constructor

        #region Property Get/Set

        /// <summary>
        /// Always true here; subclasses may override it, and nothing in this class reads it.
        /// </summary>
        public virtual bool EnableSubmitButton => true;

        /// <summary>
        /// Backed by the property store, so a first read registers false as its default, and
        /// setting it notifies only on an actual change.
        /// </summary>
        public bool IsExecuting {
            get => Get(false);
            set => Set(value);
        }

        /// <summary>
        /// When the main page is a NavigationPage, returns the top of its modal stack, or null when
        /// no modal is open; any other main page is returned as is.
        /// </summary>
        internal Page CurrentModalPage
        {
            get
            {
                Page currentPage = Application.Current.MainPage;

                if (currentPage is NavigationPage stackedPage)
                    return stackedPage.Navigation.ModalStack?.LastOrDefault();

                return currentPage;
            }
        }

        /// <summary>
        /// Same lookup over the navigation stack: the last pushed page of a NavigationPage main
        /// page, or else the main page itself.
        /// </summary>
        internal Page CurrentPage
        {
            get
            {
                Page currentPage = Application.Current.MainPage;

                if (currentPage is NavigationPage stackedPage)
                    return stackedPage.Navigation.NavigationStack.LastOrDefault();

                return currentPage;
            }
        }

        #endregion Property Get/Set

        /// <summary>
        /// Shows one alert and returns false at the first problem. If every value is null or
        /// whitespace, a one-entry dictionary names its key and larger ones get the generic
        /// message; an empty dictionary also takes that branch, since All is true on no elements.
        /// Otherwise the first empty entry in enumeration order is named, e.g. {Name: " ", Age: 3}
        /// alerts about Name.
        /// </summary>
        public static bool ValidateFields(Dictionary<string, object> dictionary)
        {
            if (dictionary.Values.All(x => string.IsNullOrEmpty(x?.ToString().Trim())))
            {
                if (dictionary.Count == 1)
                    Tools.DisplayAlert(Tools.Translate("L_Please") + " " + dictionary.FirstOrDefault().Key + ".", "L_Attention", "L_OK");
                else Tools.DisplayAlert(Tools.Translate("L_Fill_required_fields"), "L_Attention", "L_OK");

                return false;
            }
            else
            {
                foreach (var item in dictionary)
                {
                    if (string.IsNullOrEmpty(item.Value?.ToString().Trim()))
                    {
                        Tools.DisplayAlert(Tools.Translate("L_Please") + " " + item.Key + ".", "L_Attention", "L_OK");

                        return false;
                    }
                }

                return true;
            }
        }

        #region Actions

        public virtual void GenericAction(object obj) => throw new Exception("Please implement 'GenericAction'.");

        public virtual async Task GenericActionAsync(object obj)
        {
            await Task.Delay(1).ConfigureAwait(false);
            throw new Exception("Please implement 'GenericActionAsync'.");
        }

        public virtual void IntAction(int value) => throw new NotImplementedException("Please implement 'IntAction'.");

        /// <summary>
        /// Does nothing while the indicator is active, when the factory returns null, or when the
        /// page is already current; otherwise pushes it non-modally onto the current page's
        /// navigation.
        /// </summary>
        public virtual void NavigateAction(NavPages navPage)
        {
            if (!MarkupExtensions.ActivityIndicator.Instance.IsActive)
            {
                var page = Tools.PageFactory.GetPage(navPage, nameof(NavigateAction));

                if (page is not null && CurrentPage != page)
                    Tools.TryPushPage(CurrentPage?.Navigation, page, isModalPage: false);
            }
        }

        public virtual void StringAction(string str) => throw new NotImplementedException("Please implement 'StringAction'.");

        public virtual async Task StringActionAsync(string str)
        {
            await Task.Delay(1).ConfigureAwait(false);
            throw new Exception("Please implement 'StringActionAsync'.");
        }

        #endregion Actions

        #region Helper Methods

        /// <summary>
        /// Restores every registered property to the default recorded when it was first stored, and
        /// notifies each. Only Item objects are changed, so enumerating the dictionary meanwhile is
        /// allowed.
        /// </summary>
        protected void Clear()
        {
            foreach (var item in _propertyDict)
            {
                _propertyDict[item.Key].Value = _propertyDict[item.Key].Default;
                Notify(item.Key);
            }
        }

        /// <summary>
        /// The first read registers def as both the value and the reset default, so later reads
        /// ignore def. A stored value of another type makes the cast throw; that error is logged
        /// with the property name and rethrown.
        /// </summary>
        protected T Get<T>(T def = default, [CallerMemberName] string propertyName = null)
        {
            try
            {
                if (!_propertyDict.TryGetValue(propertyName, out var value))
                {
                    _propertyDict[propertyName] = value = new Item { Value = def, Default = def };
                    return (T)value.Value;
                }
                else
                {
                    return (T)value.Value;
                }
            }
            catch (Exception ex)
            {
                _Log.Error($"While getting property '{propertyName}'; Current page: {GetType()}", ex: ex);
                throw ex;
            }
        }

        protected void Notify([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false without notifying when the new value equals the stored one. A property set
        /// before it is ever read gets default(T) as its reset default instead of its getter's def,
        /// so Clear resets it to default(T).
        /// </summary>
        protected bool Set<T>(T value, [CallerMemberName] string propertyName = null)
        {
            try
            {
                if (_propertyDict.TryGetValue(propertyName, out var item))
                {
                    if (Equals(value, item.Value))
                        return false;

                    _propertyDict[propertyName].Value = value;
                    Notify(propertyName);

                    return true;
                }

                _propertyDict[propertyName] = new Item { Value = value, Default = default(T) };
                Notify(propertyName);

                return true;
            }
            catch (Exception ex)
            {
                _Log.Error($"While setting property '{propertyName}', value: {value}; Current page: {GetType()}", ex: ex);
                throw ex;
            }
        }

        #endregion Helper Methods

        #region Non-Public Methods

        /// <summary>
        /// Each call appends a time-stamped line to Tools.EventRec before dispatching.
        /// </summary>
        private void PerformAction(object obj)
        {
            Tools.EventRec += $"\nTime: {DateTime.Now}; Action: {obj};";

            switch (obj)
            {
                case NavPages navPage:
                    NavigateAction(navPage);
                    break;

                case string str:
                    StringAction(str);
                    break;

                case int num:
                    IntAction(num);
                    break;

                // The function's result is dispatched again, so a function returning another
                // function keeps being unwrapped.
                case Func<object> func:
                    PerformAction(func());
                    break;

                default:
                    GenericAction(obj);
                    break;
            }
        }

        /// <summary>
        /// A (delegate, object, flag) tuple runs the delegate first, then routes the object to the
        /// async hooks if the flag is true, or to PerformAction if it is false. That second route
        /// logs a second EventRec line. Any other parameter goes straight to SwitchToAction.
        /// </summary>
        private async Task PerformActionAsync(object obj)
        {
            Tools.EventRec += $"\nTime: {DateTime.Now}; ActionAsync: {obj};";

            if (obj is ValueTuple<Action, object, bool> tuple)
            {
                var (action, navObj, isAsync) = tuple;

                action();

                if (isAsync)
                    await SwitchToAction(navObj).ConfigureAwait(true);
                else
                    PerformAction(navObj);
            }
            else
                await SwitchToAction(obj).ConfigureAwait(true);
        }

        /// <summary>
        /// Only strings get their own async hook; NavPages, int and Func values all fall through to
        /// GenericActionAsync.
        /// </summary>
        private async Task SwitchToAction(object obj)
        {
            switch (obj)
            {
                case string str:
                    await StringActionAsync(str).ConfigureAwait(true);
                    break;

                default:
                    await GenericActionAsync(obj).ConfigureAwait(true);
                    break;
            }
        }

        #endregion Non-Public Methods




        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One Item per property name; Default is what Clear restores, and Value is the current
        /// value.
        /// </summary>
        readonly Dictionary<string, Item> _propertyDict = new Dictionary<string, Item>();
        static readonly ILog _Log = LoggerService.GetLog(nameof(BaseViewModel));
        class Item { public object Default { get; set; } public object Value { get; set; } }
    }
}
