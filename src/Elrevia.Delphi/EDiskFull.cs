/*
 * An exception type that derives from ERuntimeError, whose constructors only pass their arguments
 * on to the base, plus a nested metaclass for it. The metaclass records the exception's type
 * handle and names the ERuntimeError metaclass as its parent, mirroring the inheritance, and its
 * Create overloads match the three constructors.
 */
using System;

namespace Elrevia.Delphi
{
	[TUnitName("Elrevia.Delphi.System")]
	public class EDiskFull : ERuntimeError {

		static EDiskFull()  {
		}
		
		public EDiskFull() : base() {
		}
		
		public EDiskFull(System.String message) : base(message) {
		}
		
		public EDiskFull(System.String message, System.Exception innerException) : base(message, innerException) {
		}
		
		#region TEDiskFull

		/* generated class for TEDiskFull */
		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaEDiskFull : Elrevia.Delphi.ERuntimeError.MetaERuntimeError {
			
			/// <summary>
			/// One shared metaclass object per class; 'new' hides the parent metaclass's Instance
			/// so this level exposes its own.
			/// </summary>
			public static new MetaEDiskFull Instance = new MetaEDiskFull();

			public MetaEDiskFull() {
				FInstanceTypeHandle = typeof(EDiskFull).TypeHandle;
				FClassParent = Elrevia.Delphi.ERuntimeError.MetaERuntimeError.Instance;
			}
			#region Virtual methods

			public override System.Object Create() {
				return new Elrevia.Delphi.EDiskFull();
			}

			public override System.Object Create(System.String message) {
				return new Elrevia.Delphi.EDiskFull(message);
			}

			public override System.Object Create(System.String message, System.Exception innerException) {
				return new Elrevia.Delphi.EDiskFull(message, innerException);
			}

			#endregion Virtual methods
		}
		#endregion TEDiskFull
	}
}
