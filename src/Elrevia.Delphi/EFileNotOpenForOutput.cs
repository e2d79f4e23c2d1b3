/*
 * An exception class under ERuntimeError whose constructors are pure pass-throughs, with a nested
 * metaclass that can stand for the class at runtime. The metaclass keeps the exception's type
 * handle, links to ERuntimeError's metaclass as parent, and exposes Create overloads mirroring the
 * constructors.
 */
using System;

namespace Elrevia.Delphi
{
	[TUnitName("Elrevia.Delphi.System")]
	public class EFileNotOpenForOutput : ERuntimeError {
		
		static EFileNotOpenForOutput() {
		}
		
		public EFileNotOpenForOutput() : base() {
		}
		
		public EFileNotOpenForOutput(System.String message) : base(message) {
		}
		
		public EFileNotOpenForOutput(System.String message, System.Exception innerException)
			: base(message, innerException) {
		}
		
		#region TEFileNotOpenForOutput

		/* generated class for TEFileNotOpenForOutput */
		[CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaEFileNotOpenForOutput : Elrevia.Delphi.ERuntimeError.MetaERuntimeError {
			
			/// <summary>
			/// Created once when the metaclass type initializes; 'new' hides the parent's Instance
			/// field.
			/// </summary>
			public static new MetaEFileNotOpenForOutput Instance = new MetaEFileNotOpenForOutput();

			public MetaEFileNotOpenForOutput() {
				// Reading the parent's Instance here makes its metaclass exist before this one
				// finishes construction, so the parent link is never left unset.
				FInstanceTypeHandle = typeof(EFileNotOpenForOutput).TypeHandle;
				FClassParent = Elrevia.Delphi.ERuntimeError.MetaERuntimeError.Instance;
			}
			#region Virtual methods

			public override System.Object Create() {
				return new Elrevia.Delphi.EFileNotOpenForOutput();
			}

			public override System.Object Create(System.String message) {
				return new Elrevia.Delphi.EFileNotOpenForOutput(message);
			}

			public override System.Object Create(System.String message, System.Exception innerException) {
				return new Elrevia.Delphi.EFileNotOpenForOutput(message, innerException);
			}

			#endregion Virtual methods
		}
		#endregion TEFileNotOpenForOutput
	}
}
