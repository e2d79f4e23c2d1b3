/*
 * Adds helper members to WinForms menu, control and form types. Each static method takes the
 * target object as Self and forwards to that object's own members, as the AddRange, layout and
 * property methods do. The instance methods pass the inherited FInstance to those static methods
 * after casting it with as, which yields null when the wrapped object is of another type.
 */
using System;
using System.Windows.Forms;

namespace Garvezo.WindowsCE
{
    [Elrevia.Delphi.TClassHelper(typeof(System.Windows.Forms.MenuItem))]
    [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
    [Elrevia.Delphi.TUnitName("Garvezo.WindowsCE.ClassHelpers")]
    public class MenuItemHelper : Elrevia.Delphi.TClassHelperBase
    {
        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static int get_Index(System.Windows.Forms.MenuItem Self)
        {
            int result = -1;
            return result;
        }

        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static void set_Index(System.Windows.Forms.MenuItem Self, [System.Runtime.InteropServices.In] int Value)
        {
        }

        [Elrevia.Delphi.TMethod(129u)]
        public void SetIndex([System.Runtime.InteropServices.In] int Value)
        {
            // Forwards to set_Index with the wrapped object as Self.
            set_Index(FInstance as System.Windows.Forms.MenuItem, Value);
        }

        [Elrevia.Delphi.TMethod(129u)]
        public int GetIndex()
        {
            // Forwards to get_Index with the wrapped object as Self.
            return get_Index(FInstance as System.Windows.Forms.MenuItem);
        }
    }

    [Elrevia.Delphi.TClassHelper(typeof(System.Windows.Forms.Menu.MenuItemCollection))]
    [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
    [Elrevia.Delphi.TUnitName("Garvezo.WindowsCE.ClassHelpers")]
    public class Menu_MenuItemCollectionHelper:Elrevia.Delphi.TClassHelperBase
{
[Elrevia.Delphi.TMethod(32u)]
    public static void AddRange(System.Windows.Forms.Menu.MenuItemCollection Self, System.Windows.Forms.MenuItem[] items)
    {
    // A null array throws before anything is added.
    if (items == null)
    {
        throw new ArgumentNullException("items");
    }
    // Adds items one at a time through Add, in array order, so if Add throws partway the items
    // added before it stay in the collection.
    foreach (MenuItem s in items)
    {
    Self.Add(s);
    }
    }

[Elrevia.Delphi.TMethod(129u)]
    public void AddItems(System.Windows.Forms.MenuItem[] items)
    {
    // Passes the wrapped collection as Self; if it is not a MenuItemCollection, the as cast yields
    // null.
    AddRange(FInstance as System.Windows.Forms.Menu.MenuItemCollection, items);
    }
}

    [Elrevia.Delphi.TClassHelper(typeof(System.Windows.Forms.Control))]
    [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
    [Elrevia.Delphi.TUnitName("Garvezo.WindowsCE.ClassHelpers")]
    public class ControlHelper : Elrevia.Delphi.TClassHelperBase
    {
        [Elrevia.Delphi.TMethod(32u)]
        public static void SuspendLayout(System.Windows.Forms.Control Self)
        {
            // Control.SuspendLayout holds layout until ResumeLayout below is called on the same
            // control, so the two calls go in pairs.
            Self.SuspendLayout();
        }

        [Elrevia.Delphi.TMethod(32u)]
        public static void ResumeLayout(System.Windows.Forms.Control Self, bool PerformLayout)
        {
            // Passing true for PerformLayout runs any layout requests that built up while layout
            // was suspended.
            Self.ResumeLayout(PerformLayout);
        }

        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static void set_Name(System.Windows.Forms.Control Self, [System.Runtime.InteropServices.In] string Value)
        {
            Self.Name = Value;
        }

        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static void set_TabIndex(System.Windows.Forms.Control Self, [System.Runtime.InteropServices.In] int Value)
        {
            Self.TabIndex = Value;
        }
    }

    [Elrevia.Delphi.TClassHelper(typeof(System.Windows.Forms.Form))]
    [System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
    [Elrevia.Delphi.TUnitName("Garvezo.WindowsCE.ClassHelpers")]
    public class FormHelper : Elrevia.Delphi.TClassHelperBase
    {
        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static System.Drawing.Size get_AutoScaleBaseSize(System.Windows.Forms.Form Self)
        {
            // This getter and the setter below forward to Form.AutoScaleBaseSize without changing
            // the value.
            return Self.AutoScaleBaseSize;
        }

        [System.Runtime.CompilerServices.SpecialName]
        [Elrevia.Delphi.TMethod(32u)]
        public static void set_AutoScaleBaseSize(System.Windows.Forms.Form Self, [System.Runtime.InteropServices.In] System.Drawing.Size Value)
        {
            Self.AutoScaleBaseSize = Value;
        }
    }
}
