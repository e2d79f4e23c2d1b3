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
            set_Index(FInstance as System.Windows.Forms.MenuItem, Value);
        }

        [Elrevia.Delphi.TMethod(129u)]
        public int GetIndex()
        {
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
    if (items == null)
    {
        throw new ArgumentNullException("items");
    }
    foreach (MenuItem s in items)
    {
    Self.Add(s);
    }
    }

[Elrevia.Delphi.TMethod(129u)]
    public void AddItems(System.Windows.Forms.MenuItem[] items)
    {
    AddRange(FInstance as System.Windows.Forms.Menu.MenuItemCollection, items);
    }
}
}
