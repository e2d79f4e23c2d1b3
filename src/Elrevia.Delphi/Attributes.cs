/*
 * Declares the attributes that mark Delphi metadata on the ported types: unit name, class helper
 * target, method flags, subranges, set element types and aliases. Of these, only
 * TInt32SubrangeAttribute keeps its constructor arguments, and it exposes them through read-only
 * properties. Each nested metaclass derives from TClass and sets FInstanceTypeHandle to its
 * attribute type, so that TClass.Create can build one by reflection. Each also holds one shared
 * Instance, and the derived one links FClassParent to the base attribute's metaclass.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Delphi
{
	[AttributeUsage(AttributeTargets.All)]
	public class TUnitNameAttribute : Attribute
	{
		public TUnitNameAttribute(string AUnitName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TClassHelperAttribute : Attribute
	{
		public TClassHelperAttribute(Type AExtendedType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class TMethodAttribute : Attribute
	{
		public TMethodAttribute(uint AFlags)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Enum)]
	public class TSubrangeAttribute : Attribute
	{
		[System.CLSCompliant(false), System.Runtime.InteropServices.ComVisible(false)]
		public class MetaTSubrangeAttribute : TClass
		{
			/// <summary>
			/// Created once, when the nested type is first used; the derived metaclass points its
			/// FClassParent at this object.
			/// </summary>
			public static MetaTSubrangeAttribute Instance = new MetaTSubrangeAttribute();

			public MetaTSubrangeAttribute()
			{
				FInstanceTypeHandle = typeof(TSubrangeAttribute).TypeHandle;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Enum)]
	public class TUInt32SubrangeAttribute : TSubrangeAttribute
	{
		public TUInt32SubrangeAttribute(uint AMinValue, uint AMaxValue, Type ABaseType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Enum)]
	public class TSetElementTypeAttribute : Attribute
	{
		public TSetElementTypeAttribute(Type AElementType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public class TAliasTypeAttribute : Attribute
	{
		public TAliasTypeAttribute(Type AType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TAliasAttribute : Attribute
	{
		public TAliasAttribute(Type AType)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public class ExtendedAttribute : Attribute
	{
	}

	[TUnitName("Elrevia.Delphi.System")]
	[AttributeUsage(AttributeTargets.Enum)]
	public class TInt32SubrangeAttribute : TSubrangeAttribute
	{
		// unit Elrevia.Delphi.System;

		private int FMinValue = 0;
		private int FMaxValue = 0;
		private Type FBaseType = null;

		public TInt32SubrangeAttribute(int AMinValue, int AMaxValue, Type ABaseType)
		{
			FMinValue = AMinValue;
			FMaxValue = AMaxValue;
			FBaseType = ABaseType;
		}

		public int MinValue
		{
			get
			{
				int Result = FMinValue;
				return Result;
			}
		}

		public int MaxValue
		{
			get
			{
				int Result = FMaxValue;
				return Result;
			}
		}

		public Type BaseType
		{
			get
			{
				Type Result = FBaseType;
				return Result;
			}
		}


		[ComVisible(false)]
		[CLSCompliant(false)]
		public class Meta : TSubrangeAttribute.MetaTSubrangeAttribute
		{
			/// <summary>
			/// Declared with new, so it hides the inherited Instance: Meta.Instance and
			/// MetaTSubrangeAttribute.Instance are separate objects of different types.
			/// </summary>
			public static new TInt32SubrangeAttribute.Meta Instance = new TInt32SubrangeAttribute.Meta();
			public Meta()
			{
				FInstanceTypeHandle = typeof(TInt32SubrangeAttribute).TypeHandle;
				FClassParent = TSubrangeAttribute.MetaTSubrangeAttribute.Instance;
			}
			/// <summary>
			/// Its parameters differ from TClass.Create, so this is an added overload and not an
			/// override; it builds the attribute directly from the two bounds and the base type.
			/// </summary>
			public virtual System.Object Create(int AMinValue, int AMaxValue, Type ABaseType)
			{
				System.Object Result = new TInt32SubrangeAttribute(AMinValue, AMaxValue, ABaseType);
				return Result;
			} // Create
		}
	}

	[TUnitName("Elrevia.Delphi.System")]
	[AttributeUsage(AttributeTargets.Field)]
	public class TResourceKeyStringAttribute : System.Attribute
	{
		// unit Elrevia.Delphi.System;

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class Meta : TClass
		{
			public static TResourceKeyStringAttribute.Meta Instance = new TResourceKeyStringAttribute.Meta();
			public Meta()
			{
				FInstanceTypeHandle = typeof(TResourceKeyStringAttribute).TypeHandle;
			}
			/// <summary>
			/// Declared virtual rather than override, so it hides TClass.Create. Either path yields
			/// a new TResourceKeyStringAttribute: this one by a direct constructor call, the base
			/// one through Activator.
			/// </summary>
			public virtual System.Object Create()
			{
				System.Object Result = new TResourceKeyStringAttribute();
				return Result;
			} // Create
		}
	}
}
