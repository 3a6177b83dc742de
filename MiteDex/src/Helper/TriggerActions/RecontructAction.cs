/*
 * A trigger action that moves the content of a trailing ContentView into another view and hides
 * the source view. CurrentName selects the layout shape: a Grid for MainView and confirmationView,
 * a StackLayout for ExpandableCellView. The moves happen only when the child count matches
 * exactly. With more children, only the last child is hidden. Any other name does nothing.
 */
using System.Linq;
using Xamarin.Forms;

namespace MiteDex.Helper.TriggerActions
{
    public class RecontructAction : TriggerAction<VisualElement>
    {
        public string CurrentName { get; set; }

        public object OtherView { get; set; }

        public object OuterView { get; set; }
        protected override void Invoke(VisualElement sender)
        {
            switch (CurrentName)
            {
                case "MainView":
                    // With exactly three children, the third child's content goes into the first
                    // child. The casts require both to be ContentViews.
                    if (OuterView is Grid gridTab && gridTab.Children.Count == 3)
                    {
                        ContentView content = (ContentView)gridTab.Children[2];
                        content.IsVisible = false;
                        ((ContentView)gridTab.Children.First()).Content = content.Content;
                    }
                    else if (OuterView is Grid gridTab1 && gridTab1.Children.Count > 3)
                    {
                        gridTab1.Children.LastOrDefault().IsVisible = false;
                    }
                    break;
                case "confirmationView":
                    // The content moves only when OtherView is a ContentView. The third child is
                    // hidden either way.
                    if (OuterView is Grid gridView && gridView.Children.Count == 3)
                    {
                        ContentView content = (ContentView)gridView.Children[2];
                        content.IsVisible = false;
                        if (OtherView is ContentView resendContent) resendContent.Content = content.Content;
                    }
                    else if (OuterView is Grid gridView1 && gridView1.Children.Count > 3)
                    {
                        gridView1.Children.LastOrDefault().IsVisible = false;
                    }
                    break;
                case "ExpandableCellView":
                    // The second child must be a Frame whose Content is a ContentView. That view
                    // receives the fourth child's content.
                    if (OuterView is StackLayout stackCell && stackCell.Children.Count == 4)
                    {
                        ContentView content = (ContentView)stackCell.Children[3];
                        content.IsVisible = false;
                        ((ContentView)((Frame)stackCell.Children[1]).Content).Content = content.Content;
                    }
                    break;
            }
        }
    }
}
