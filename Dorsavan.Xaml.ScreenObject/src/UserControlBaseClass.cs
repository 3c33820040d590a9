using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections;


using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.ValueConverter;

using Telerik.Windows.Controls;
namespace Dorsavan.Xaml.ScreenObject
{
  /// <summary>
  /// Abstract Base Class of UserControl
  /// <para>common members and methods can be defined in this base class</para>
  /// </summary>
  public abstract class UserControlBaseClass : CallbackControlClass
  {

    #region class fields

    private GlobalMethodClass GlobalMethod = new GlobalMethodClass();


    // Converter
    private ValueConverterDateClass convDate = new ValueConverterDateClass();
    private ValueConverterIntClass convInt = new ValueConverterIntClass();
    private ValueConverterRateClass convRate = new ValueConverterRateClass();


    // *** Properties ***

    private bool isIgnoreChanges;

    public bool IsIgnoreChanges
    {
      get
      {
        return isIgnoreChanges;
      }
      set
      {
        isIgnoreChanges = value;
      }
    }

    private bool isToolbarDriven;

    public bool PropIsToolbarDriven
    {
      get
      {
        return isToolbarDriven;
      }
      set
      {
        isToolbarDriven = value;
      }
    }

    // *** Control ***
    protected TextBlock sInformation;

    #endregion class fields

    #region constructor and destructor
    /// <summary>
    /// The default constructor.
    /// </summary>
    [ToolboxItem(false)]
    public UserControlBaseClass()
    {
    }
    #endregion constructor and destructor



    #region internal events
    public event FileEventHandler File;
    public delegate void FileEventHandler(object sender, FileEventArgs e);

    // Invoke the File event 
    protected virtual void OnFile(FileEventArgs e)
    {
      if (File != null)

        File(this, e);
    }

    #endregion internal events




    #region private Methods
    #endregion private Methods

    #region public methods


    /// <summary>
    /// to find all controls of any Dependency Object (Window, UserControl, ...)
    /// </summary>
    /// <param name="obj">Dependency Object</param>
    /// <param name="pCallback">a delegat define the method that should do something with each control that is found</param>
    public void ControlFind(DependencyObject obj, ControlObjectCallbackDelegate pCallback)
    {
      // The search starts at level 0 with the children of obj; obj itself is never passed to the
      // callback.
      ControlFind(obj, pCallback, 0);
    }

    /// <summary>
    /// search the logical tree of an object for known controls and pass each of them to the callback
    /// </summary>
    /// <param name="obj">Dependency Object (e.g. main_tab_control_base)</param>
    /// <param name="pCallback">delegate</param>
    /// <param name="pLevel">internal level of search (one at a time)</param>
    public void ControlFind(object obj, ControlObjectCallbackDelegate pCallback, int pLevel)
    {

      // Anything that is not a DependencyObject has no logical children, so the search ends here;
      // a null obj also stops here.
      if (obj is DependencyObject == false)
        return;

      IEnumerable children = LogicalTreeHelper.GetChildren(obj as DependencyObject);
      if (children == null)
        return;

      // Only the logical tree is walked, so controls that exist only in a control template are
      // never found.
      foreach (object child in children)
      {
        if (child is DependencyObject)
        {

          String class_name = child.GetType().Name;

          // Matching is by the exact runtime type name, so a subclass with another name is not
          // passed to the callback, while any class that shares one of these names is.
          switch (class_name)
          {
            case "TextBoxClass":
            case "TypedTextBoxClass":
            case "CheckBoxClass":
            case "ComboBoxClass":
            case "DatePickerClass":
            case "ListViewClass":
            case "RadioButtonClass":
            case "ButtonBoxClass":
            case "TextBlockClass":
              // This cast throws if a listed name belongs to a class that does not derive from
              // Control; in this copy TextBlockClass is also listed.
              pCallback((Control)child);
              break;
          }


          // Every DependencyObject child is searched again whether or not it matched, so controls
          // nested inside a matched control are also reported; pLevel grows by one per depth and
          // is used only for that count.
          if (LogicalTreeHelper.GetChildren(child as DependencyObject) != null)
            ControlFind(child, pCallback, pLevel + 1);

        }

      }
    }


    #endregion public methods

  }
}
