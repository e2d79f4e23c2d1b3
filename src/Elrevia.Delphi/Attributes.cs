using System;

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
		public class x : b
		{
			public static x dq = new x();

			public x()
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
}
