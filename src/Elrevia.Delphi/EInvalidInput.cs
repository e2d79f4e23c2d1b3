/*
 * Subclasses ERuntimeError without adding members and forwards each constructor to the base. The
 * nested metaclass ties the class to its type handle, records ERuntimeError's metaclass as parent,
 * and creates instances through overloads that match the constructors one to one.
 */
using System;

namespace Elrevia.Delphi 
{
	[TUnitName("Elrevia.Delphi.System")]
	public class EInvalidInput : ERuntimeError {
		
		static EInvalidInput() {
		}
		
		public EInvalidInput() : base() {
		}
		
		public EInvalidInput(System.String message) : base(message) {
		}
		
		public EInvalidInput(System.String message, System.Exception innerException)
			: base(message, innerException) {
		}
		
		#region TEInvalidInput

		/* generated class for TEInvalidInput */
		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaEInvalidInput : Elrevia.Delphi.ERuntimeError.MetaERuntimeError {
			
			/// <summary>
			/// Shared metaclass object; 'new' keeps it separate from the parent metaclass's
			/// Instance.
			/// </summary>
			public static new MetaEInvalidInput Instance = new MetaEInvalidInput();

			public MetaEInvalidInput() {
				FInstanceTypeHandle = typeof(EInvalidInput).TypeHandle;
				FClassParent = Elrevia.Delphi.ERuntimeError.MetaERuntimeError.Instance;
			}
			#region Virtual methods

			/// <summary>
			/// The overloads differ only in which constructor they call, passing message and
			/// innerException straight through.
			/// </summary>
			public override System.Object Create() {
				return new Elrevia.Delphi.EInvalidInput();
			}

			public override System.Object Create(System.String message) {
				return new Elrevia.Delphi.EInvalidInput(message);
			}

			public override System.Object Create(System.String message, System.Exception innerException) {
				return new Elrevia.Delphi.EInvalidInput(message, innerException);
			}

			#endregion Virtual methods
		}
		#endregion TEInvalidInput
	}
}
