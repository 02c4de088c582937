/*
 * A XAML behaviour that highlights a job class on the enclosing job editor page while the mouse is
 * over the attached element. MouseEnter sets the page view model's ClassHighlight to the
 * configured Class, and MouseLeave resets it to JobClass.None. The handlers are hooked in
 * OnAttached and removed in OnDetaching. The page is found each time by walking up the visual tree
 * from the element.
 */
using DataStream.Engine.Job.Constant;
using DataStream.WPFGUI.WindowView.Main.Panels;
using Microsoft.Xaml.Behaviors;
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;
using System.Windows.Input;

namespace DataStream.WPFGUI.WindowView.Main.Converters
{
  public class MouseOverJobClassBehaviour : Behavior<FrameworkElement>
  {
    JobClass _ruleClass;

    public MouseOverJobClassBehaviour() { }

    /// <summary>
    /// Usually set in XAML. A change made while the pointer is already inside takes effect only on
    /// the next MouseEnter.
    /// </summary>
    public JobClass Class
    {
      get => _ruleClass;

      set
      {
        _ruleClass = value;
      }
    }

    protected override void OnAttached()
    {
      AssociatedObject.MouseEnter += AssociatedObject_MouseEnter;
      AssociatedObject.MouseLeave += AssociatedObject_MouseLeave;

      base.OnAttached();
    }

    protected override void OnDetaching()
    {
      AssociatedObject.MouseEnter -= AssociatedObject_MouseEnter;
      AssociatedObject.MouseLeave -= AssociatedObject_MouseLeave;

      base.OnDetaching();
    }

    private void AssociatedObject_MouseLeave(object sender, MouseEventArgs e)
    {
      // If the element is not inside a PageEditorJob, or the page has no view model yet, the leave
      // is ignored.
      PageEditorJob pageParent = (sender as System.Windows.DependencyObject)?.FindVisualParent<PageEditorJob>();

      if(null != pageParent?.ViewModel)
        pageParent.ViewModel.ClassHighlight = JobClass.None;
    }

    private void AssociatedObject_MouseEnter(object sender, MouseEventArgs e)
    {
      PageEditorJob pageParent = (sender as System.Windows.DependencyObject)?.FindVisualParent<PageEditorJob>();

      // Elements that share a page share one ClassHighlight value, so the last element entered
      // wins.
      if(null != pageParent?.ViewModel)
        pageParent.ViewModel.ClassHighlight = _ruleClass;
    }
  }
}
