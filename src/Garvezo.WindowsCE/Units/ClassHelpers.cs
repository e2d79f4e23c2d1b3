/*
 * On first use, the static constructor runs the Delphi System unit's class constructor and then
 * calls Initialize.
 */
using Elrevia.Delphi;
using Elrevia.Delphi.Units;

namespace Garvezo.WindowsCE.Units
{
    public sealed class ClassHelpers
    {
        static ClassHelpers()
        {
            TRuntimeHelpersHelper.RunClassConstructor(typeof (Elrevia.Delphi.Units.System).TypeHandle);
            Initialize();
        }

        public static void Initialize()
        {
        }
    }
}
