/*
 * The static constructor forces the class constructors of the System unit and then the
 * ClassHelpers unit to run before an empty Initialize. The class has no other members.
 */
using Elrevia.Delphi;
using Elrevia.Delphi.Units;

namespace Garvezo.WindowsCE.Units
{
    public sealed class ClassHelpersEx
    {
        static ClassHelpersEx()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof (Elrevia.Delphi.Units.System).TypeHandle);
            TRuntimeHelpersHelper.RunClassConstructor(typeof (ClassHelpers).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }
    }
}
