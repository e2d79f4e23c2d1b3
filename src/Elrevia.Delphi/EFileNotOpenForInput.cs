/*
 * Declares an ERuntimeError subclass that adds no state and forwards every constructor to the
 * base, together with a metaclass describing it. The metaclass stores the exception's type handle,
 * points its parent at ERuntimeError's metaclass so the metaclass chain follows the class chain,
 * and its three Create overloads each call the matching constructor.
 */
using System;

namespace Elrevia.Delphi
{
	[TUnitName("Elrevia.Delphi.System")]
	public class EFileNotOpenForInput : ERuntimeError
	{
		
		static EFileNotOpenForInput()  {
		}
		
		public EFileNotOpenForInput() : base() {
		}
		
		public EFileNotOpenForInput(System.String message) : base(message) {
		}
		
		public EFileNotOpenForInput(System.String message, System.Exception innerException) : base(message, innerException) {
		}
		
		#region TEFileNotOpenForInput

		/* generated class for TEFileNotOpenForInput */
		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaEFileNotOpenForInput : Elrevia.Delphi.ERuntimeError.MetaERuntimeError {
			
			/// <summary>
			/// Static instance that this level exposes in place of the parent metaclass's Instance,
			/// which 'new' hides.
			/// </summary>
			public static new MetaEFileNotOpenForInput Instance = new MetaEFileNotOpenForInput();

			public MetaEFileNotOpenForInput() {
				FInstanceTypeHandle = typeof(EFileNotOpenForInput).TypeHandle;
				FClassParent = Elrevia.Delphi.ERuntimeError.MetaERuntimeError.Instance;
			}
			#region Virtual methods

			/// <summary>
			/// Each Create returns a fresh exception typed as object, so code holding only the
			/// metaclass can build one without naming the class.
			/// </summary>
			public override System.Object Create() {
				return new Elrevia.Delphi.EFileNotOpenForInput();
			}

			public override System.Object Create(System.String message) {
				return new Elrevia.Delphi.EFileNotOpenForInput(message);
			}

			public override System.Object Create(System.String message, System.Exception innerException) {
				return new Elrevia.Delphi.EFileNotOpenForInput(message, innerException);
			}

			#endregion Virtual methods
		}
		#endregion TEFileNotOpenForInput
	}
}
