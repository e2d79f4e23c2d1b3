/*
 * Copies objects to and from unmanaged memory by reflection, in place of the matching Marshal
 * members. Each public field is read or written in declaration order at a running byte Offset
 * inside one buffer, and nested structs, strings and arrays recurse into primitive reads and
 * writes. Strings become pointers to blocks from StringToHGlobalUni/Auto, which are backed by
 * VirtualAlloc; only DestroyStructure, through FreeHGlobal, releases them. SizeOf,
 * InternalDestroyStructure, InternalPtrToStructure and InternalStructureToPtr must give each field
 * the same width so their offsets agree. A typical sequence is AllocHGlobal(SizeOf(type)),
 * StructureToPtr, PtrToStructure, DestroyStructure, then FreeHGlobal.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Vcl;
using Elrevia.Vcl.Units;
using Elrevia.Delphi.Units;
using Elrevia.VclCF.Units;

namespace Elrevia.Vcl
{
	[ComVisible(false)]
	[CLSCompliant(false)]
	[TClassHelper(typeof(System.Runtime.InteropServices.Marshal))]
	[TUnitName("Elrevia.Vcl.CFUtils")]
	public class TMarshalHelper : TClassHelperBase
	{
		// unit Elrevia.Vcl.CFUtils;

		[TMethod(38)]
		public static unsafe void InternalDestroyStructure(IntPtr ABuffer, Type AType, ref int Offset)
		{
			FieldInfo[] Fields = null;
			uint I = 0;
			Type T = null;
			FieldInfo FI = null;
			System.Object[] Attributes = null;
			MarshalAsAttribute MA = null;
			int Nested = 0;
			try
			{
				Fields = AType.GetFields();
				I = 0;
				while (I < ((Fields != null) ? Fields.Length : 0))
				{
					FI = Fields[I];
					T = FI.FieldType;
					if (T.IsPrimitive)
					{
						if (Type.GetTypeCode(T) == TypeCode.Char)
						{
							// Only char is packed at its natural 2 bytes; every other primitive is
							// rounded up to at least sizeof(IntPtr), matching SizeOf and the
							// primitive marshallers.
							Offset += sizeof(char);
						}
						else
						{
							Offset += System.Math.Max(Marshal.SizeOf(T), sizeof(IntPtr));
						}
					}
					else
					{
						if (T.IsValueType)
						{
							// The recursion advances a copy, and Offset then moves by SizeOf(T). A
							// nested struct is therefore skipped by exactly the width SizeOf gives
							// it.
							Nested = Offset;
							InternalDestroyStructure(ABuffer, T, ref Nested);
							Offset += SizeOf(T);
						}
						else
						{
							if (T.IsClass && T.Equals(typeof(string)))
							{
								Attributes = FI.GetCustomAttributes(typeof(MarshalAsAttribute), true);
								// Without MarshalAs the string was written by
								// MarshalStringToNative as a pointer to a Unicode block, so that
								// pointer is read from the slot and freed.
								if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
								{
									FreeHGlobal(new IntPtr(Marshal.ReadInt32(ABuffer, Offset)));
								}
								else
								{
									MA = Attributes[0] as MarshalAsAttribute;
									switch (MA.Value)
									{
										case UnmanagedType.LPWStr:
										case UnmanagedType.LPTStr:
											FreeHGlobal(new IntPtr(Marshal.ReadInt32(ABuffer, Offset)));
											break;
										// ByValTStr text lies inline in the buffer, so nothing is
										// freed; the slot is still skipped below.
										case UnmanagedType.ByValTStr:
											break;
										default:
											throw new ArgumentException(CFUtils.SInvalidFieldType, AType.ToString());
										}
								}
								Offset += SizeOfField(FI);
							}
							else
							{
								if (T.IsArray)
								{
									// ByValArray elements are inline values, not pointers, so the
									// slot is only skipped.
									Offset += SizeOfField(FI);
								}
							}
						}
					}
					I = I + 1;
				}
			}
			finally
			{
			}
		}


		/// <summary>
		/// Fills AObject's fields from ABuffer starting at Offset and leaves Offset just past the
		/// last field. C# classes default to auto layout and are rejected unless declared with a
		/// sequential or explicit StructLayout.
		/// </summary>
		[TMethod(38)]
		public static void InternalPtrToStructure(System.Object AObject, IntPtr ABuffer, Type AType, ref int Offset)
		{
			FieldInfo[] Fields = null;
			uint I = 0;
			object Temp = null;
			Type T = null;
			FieldInfo FI = null;
			if (AType.IsAutoLayout)
			{
				throw new ArgumentException(CFUtils.SInvalidLayout, AType.ToString());
			}

			try
			{
				Fields = AType.GetFields();
				I = 0;
				while (I < ((Fields != null) ? Fields.Length : 0))
				{
					FI = Fields[I];
					T = FI.FieldType;
					if (T.IsPrimitive)
					{
						FI.SetValue(AObject, MarshalPrimitiveFromNative(FI.FieldType, ABuffer, ref Offset));
					}
					else
					{
						if (T.IsValueType)
						{
							// GetValue returns a boxed copy of the nested struct. The recursion
							// fills that box, and SetValue stores it back; without this step the
							// values read would never reach AObject.
							Temp = FI.GetValue(AObject);
							InternalPtrToStructure(Temp, ABuffer, FI.FieldType, ref Offset);
							FI.SetValue(AObject, Temp);
						}
						else
						{
							if (T.IsClass && T.Equals(typeof(string)))
							{
								FI.SetValue(AObject, MarshalStringFromNative(AObject, FI, ABuffer, ref Offset));
							}
							else
							{
								if (T.IsArray)
								{
									FI.SetValue(AObject, MarshalArrayFromNative(AObject, FI, ABuffer, ref Offset));
								}
								else
								{
									// Only primitives, IntPtr, nested value types, strings and
									// arrays can be mapped; any other reference type stops the
									// whole conversion.
									throw new ArgumentException(CFUtils.SInvalidFieldType, AType.ToString());
								}
							}
						}
					}
					I = I + 1;
				}
			}
			finally
			{
			}
		}


		/// <summary>
		/// Writes AObject's fields into ABuffer in the layout InternalPtrToStructure reads. String
		/// fields allocate new unmanaged blocks whose pointers now live in the buffer and must
		/// later be freed by DestroyStructure.
		/// </summary>
		[TMethod(38)]
		public static void InternalStructureToPtr(System.Object AObject, IntPtr ABuffer, ref int Offset)
		{
			FieldInfo[] Fields = null;
			uint I = 0;
			FieldInfo FI = null;
			Type T = null;
			if (AObject.GetType().IsAutoLayout)
			{
				throw new ArgumentException(CFUtils.SInvalidLayout, AObject.GetType().ToString());
			}
			Fields = AObject.GetType().GetFields();
			I = 0;
			while (I < ((Fields != null) ? Fields.Length : 0))
			{
				FI = Fields[I];
				T = FI.FieldType;
				if (T.IsPrimitive)
				{
					MarshalPrimitiveToNative(FI.GetValue(AObject), ABuffer, ref Offset);
				}
				else
				{
					if (T.IsValueType)
					{
						InternalStructureToPtr(FI.GetValue(AObject), ABuffer, ref Offset);
					}
					else
					{
						if (T.IsClass && T.Equals(typeof(string)))
						{
							MarshalStringToNative(AObject, FI, ABuffer, ref Offset);
						}
						else
						{
							if (T.IsArray)
							{
								MarshalArrayToNative(AObject, FI, ABuffer, ref Offset);
							}
							else
							{
								throw new ArgumentException(CFUtils.SInvalidFieldType, AObject.GetType().ToString());
							}
						}
					}
				}
				I = I + 1;
			}
		}


		/// <summary>
		/// Reads a ByValArray field as MA.SizeConst consecutive primitive elements and returns a
		/// new single-dimension array. A field without MarshalAs, or with any other UnmanagedType,
		/// throws.
		/// </summary>
		[TMethod(38)]
		public static Array MarshalArrayFromNative(System.Object AObject, FieldInfo AField, IntPtr ABuffer, ref int Offset)
		{
			Array Result = null;
			int I = 0;
			int J = 0;
			int K = 0;
			System.Object[] Attributes = null;
			MarshalAsAttribute MA = null;
			Attributes = AField.GetCustomAttributes(typeof(MarshalAsAttribute), true);
			if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
			{
				throw new ArgumentException(CFUtils.SMissingAttribute);
			}
			MA = Attributes[0] as MarshalAsAttribute;
			if (MA.Value != UnmanagedType.ByValArray)
			{
				throw new ArgumentException(CFUtils.SInvalidFieldType, AField.FieldType.ToString());
			}
			// The length comes only from SizeConst. SizeConst 0 yields an empty array and the copy
			// loop below is skipped.
			Result = Array.CreateInstance(AField.FieldType.GetElementType(), MA.SizeConst);
			if (Result.Rank > 1)
			{
				throw new ArgumentException(CFUtils.SInvalidArrayType);
			}
			J = Result.GetLowerBound(0);
			I = Result.GetUpperBound(0);
			K = J;
			if (I >= K)
			{
				I = I + 1;
				do
				{
					// Each element goes through MarshalPrimitiveFromNative, so element types are
					// limited to what it accepts, and each element advances Offset by that
					// method's slot width.
					Result.SetValue(MarshalPrimitiveFromNative(AField.FieldType.GetElementType(), ABuffer, ref Offset), K);
					K = K + 1;
				}
				while (K != I);
			}  // for

			return Result;
		}


		/// <summary>
		/// Writes a ByValArray field element by element at Offset. A null or multi-dimensional
		/// array, or a missing or non-ByValArray MarshalAs, throws.
		/// </summary>
		[TMethod(38)]
		public static void MarshalArrayToNative(System.Object AObject, FieldInfo AField, IntPtr ABuffer, ref int Offset)
		{
			Array Temp = null;
			int I = 0;
			int J = 0;
			int K = 0;
			System.Object[] Attributes = null;
			MarshalAsAttribute MA = null;
			Attributes = AField.GetCustomAttributes(typeof(MarshalAsAttribute), true);
			if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
			{
				throw new ArgumentException(CFUtils.SMissingAttribute);
			}
			MA = Attributes[0] as MarshalAsAttribute;
			if (MA.Value != UnmanagedType.ByValArray)
			{
				throw new ArgumentException(CFUtils.SInvalidFieldType, AObject.GetType().ToString());
			}
			Temp = AField.GetValue(AObject) as Array;
			if (Temp == null || Temp.Rank > 1)
			{
				throw new ArgumentException(CFUtils.SInvalidArrayType);
			}
			K = Temp.GetLowerBound(0);
			J = Temp.GetUpperBound(0);
			// The array must hold exactly SizeConst elements. For example, a 3-element array
			// declared with SizeConst 4 throws instead of being padded.
			if (J - K + 1 != MA.SizeConst)
			{
				throw new ArgumentException(CFUtils.SInvalidArraySize, AObject.GetType().ToString());
			}
			I = J;
			J = K;
			if (I >= J)
			{
				I = I + 1;
				do
				{
					MarshalPrimitiveToNative(Temp.GetValue(J), ABuffer, ref Offset);
					J = J + 1;
				}
				while (J != I);
			}  // for
		}


		/// <summary>
		/// Reads one primitive or IntPtr at ABuffer + Offset and advances Offset by its slot. Byte,
		/// Int16 and Int32 take one pointer slot, char takes 2 bytes, and the rest take max(natural
		/// size, sizeof(IntPtr)) bytes.
		/// </summary>
		[TMethod(38)]
		public static unsafe System.Object MarshalPrimitiveFromNative(Type AType, System.IntPtr ABuffer, ref int Offset)
		{
			System.Object Result = null;
			byte[] Data = null;
			TypeCode Code = Type.GetTypeCode(AType);
			switch (Code)
			{
				case TypeCode.Byte:
					Result = Marshal.ReadByte(ABuffer, Offset);
					break;
				case TypeCode.Int16:
					Result = Marshal.ReadInt16(ABuffer, Offset);
					break;
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
				case TypeCode.Int64:
				case TypeCode.Boolean:
				case TypeCode.Single:
				case TypeCode.Double:
					// The slot is widened to pointer size, so with 4-byte pointers a UInt16 reads
					// 4 bytes and BitConverter converts only the first 2, while Int64 and Double
					// read 8.
					Data = (new byte[System.Math.Max(Marshal.SizeOf(AType), sizeof(IntPtr))]);
					Marshal.Copy(new IntPtr(ABuffer.ToInt32() + Offset), Data, 0, (Data != null) ? Data.Length : 0);
					switch (Type.GetTypeCode(AType))
					{
						case TypeCode.UInt16:
							Result = BitConverter.ToUInt16(Data, 0);
							break;
						case TypeCode.UInt32:
							Result = BitConverter.ToUInt32(Data, 0);
							break;
						case TypeCode.UInt64:
							Result = BitConverter.ToUInt64(Data, 0);
							break;
						case TypeCode.Int64:
							Result = BitConverter.ToInt64(Data, 0);
							break;
						case TypeCode.Boolean:
							Result = BitConverter.ToBoolean(Data, 0);
							break;
						case TypeCode.Single:
							Result = BitConverter.ToSingle(Data, 0);
							break;
						case TypeCode.Double:
							Result = BitConverter.ToDouble(Data, 0);
							break;
					}
					break;
				case TypeCode.Int32:
					Result = Marshal.ReadInt32(ABuffer, Offset);
					break;
				case TypeCode.Char:
					Data = (new byte[sizeof(char)]);
					Marshal.Copy(new IntPtr(ABuffer.ToInt32() + Offset), Data, 0, (Data != null) ? Data.Length : 0);
					Result = BitConverter.ToChar(Data, 0);
					break;
				case TypeCode.Object:
					if (AType.Equals(typeof(IntPtr)))
					{
						Data = (new byte[sizeof(IntPtr)]);
						Marshal.Copy(new IntPtr(ABuffer.ToInt32() + Offset), Data, 0, (Data != null) ? Data.Length : 0);
						// The pointer is read as a 32-bit integer, matching how
						// MarshalPrimitiveToNative and the string pointers write it.
						Result = new IntPtr(BitConverter.ToInt32(Data, 0));
					}
					else
					{
						throw new ArgumentException(CFUtils.SInvalidFieldType, AType.ToString());
					}
					break;
				default:
					throw new ArgumentException(CFUtils.SInvalidFieldType, AType.ToString());
				}
			// A null Data means Byte, Int16 or Int32 was read directly, and those advance by
			// exactly one pointer slot.
			if (Data != null)
			{
				Offset += (Data != null) ? Data.Length : 0;
			}
			else
			{
				Offset += sizeof(IntPtr);
			}
			return Result;
		}


		/// <summary>
		/// Writes AValue at ABuffer + Offset using its runtime type, so the boxed value decides the
		/// width, not the declared field type. Byte, Int16 and Int32 are written directly; other
		/// types are converted to bytes first.
		/// </summary>
		[TMethod(38)]
		public static unsafe void MarshalPrimitiveToNative(System.Object AValue, System.IntPtr ABuffer, ref int Offset)
		{
			byte[] Data = null;
			switch (Type.GetTypeCode(AValue.GetType()))
			{
				case TypeCode.Byte:
					Marshal.WriteByte(ABuffer, Offset, (byte)(AValue));
					break;
				case TypeCode.Int16:
					Marshal.WriteInt16(ABuffer, Offset, (short)(AValue));
					break;
				case TypeCode.UInt16:
					Data = BitConverter.GetBytes((ushort)(AValue));
					break;
				case TypeCode.Int32:
					Marshal.WriteInt32(ABuffer, Offset, (int)(AValue));
					break;
				case TypeCode.UInt32:
					Data = BitConverter.GetBytes((uint)(AValue));
					break;
				case TypeCode.Int64:
					Data = BitConverter.GetBytes((long)(AValue));
					break;
				case TypeCode.UInt64:
					Data = BitConverter.GetBytes((ulong)(AValue));
					break;
				case TypeCode.Char:
					Data = BitConverter.GetBytes((char)(AValue));
					break;
				case TypeCode.Boolean:
					Data = BitConverter.GetBytes((bool)(AValue));
					break;
				case TypeCode.Single:
					Data = BitConverter.GetBytes((float)(AValue));
					break;
				case TypeCode.Double:
					Data = BitConverter.GetBytes((double)(AValue));
					break;
				case TypeCode.Object:
					if (AValue.GetType().Equals(typeof(IntPtr)))
					{
						IntPtr Temp = (IntPtr)(AValue);
						Data = BitConverter.GetBytes(Temp.ToInt32());
					}
					else
					{
						throw new ArgumentException(CFUtils.SInvalidFieldType, AValue.GetType().ToString());
					}
					break;
				default:
					throw new ArgumentException(CFUtils.SInvalidFieldType, AValue.GetType().ToString());
			}
			if (Data != null)
			{
				Marshal.Copy(Data, 0, new IntPtr(ABuffer.ToInt32() + Offset), (Data != null) ? Data.Length : 0);
				// Only the natural bytes are written, but Offset moves at least one pointer slot.
				// For example, a bool writes 1 byte yet advances sizeof(IntPtr). A char advances
				// only its 2 bytes.
				Offset += (AValue is char) ? Data.Length : System.Math.Max(Data.Length, sizeof(IntPtr));
			}
			else
			{
				Offset += sizeof(IntPtr);
			}
		}


		/// <summary>
		/// Reads a string field in one of three ways: from a Unicode pointer (no MarshalAs,
		/// LPWStr), from a pointer via PtrToStringAuto (LPTStr), or from inline ByValTStr bytes.
		/// Other MarshalAs values throw.
		/// </summary>
		[TMethod(38)]
		public static unsafe System.String MarshalStringFromNative(System.Object AObject, FieldInfo AField, IntPtr ABuffer, ref int Offset)
		{
			string Result = null;
			byte[] Temp = null;
			System.Int32 I = 0;
			System.Object[] Attributes = AField.GetCustomAttributes(typeof(MarshalAsAttribute), true);
			if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
			{
				Result = Marshal.PtrToStringUni(new IntPtr(Marshal.ReadInt32(ABuffer, Offset)));
				Offset = Offset + sizeof(IntPtr);
			}
			else
			{
				MarshalAsAttribute MA = Attributes[0] as MarshalAsAttribute;
				switch (MA.Value)
				{
					case UnmanagedType.LPTStr:
						Result = PtrToStringAuto(new IntPtr(Marshal.ReadInt32(ABuffer, Offset)));
						Offset = Offset + sizeof(IntPtr);
						break;
					case UnmanagedType.LPWStr:
						Result = Marshal.PtrToStringUni(new IntPtr(Marshal.ReadInt32(ABuffer, Offset)));
						Offset = Offset + sizeof(IntPtr);
						break;
					case UnmanagedType.ByValTStr:
						// The inline text occupies SizeConst * SystemDefaultCharSize bytes, the
						// same width SizeOfField and MarshalStringToNative use.
						Temp = new byte[MA.SizeConst * Marshal.SystemDefaultCharSize];
						Marshal.Copy(new IntPtr(ABuffer.ToInt32() + Offset), Temp, 0, (Temp != null) ? Temp.Length : 0);
						Result = Elrevia.Delphi.Units.System.WideStringOf(Temp);
						I = Elrevia.Delphi.Units.System.Pos("\0", Result);
						if (I > 0)
						{
							Result = Result.Substring(0, I - 1);
						}
						Offset = Offset + ((Temp != null) ? Temp.Length : 0);
						break;
					default:
						throw new ArgumentException(CFUtils.SInvalidFieldType, AObject.GetType().ToString());
				}
			}
			return Result;
		}


		/// <summary>
		/// Stores a string field either as a pointer to a freshly allocated null-terminated block
		/// or inline as ByValTStr bytes. Each allocated block must later be freed through
		/// DestroyStructure.
		/// </summary>
		[TMethod(38)]
		public static unsafe void MarshalStringToNative(System.Object AObject, FieldInfo AField, IntPtr ABuffer, ref int Offset)
		{
			string Temp = null;
			IntPtr P = new IntPtr();
			System.Object[] Attributes = null;
			MarshalAsAttribute MA = null;
			byte[] Buf = null;
			Attributes = AField.GetCustomAttributes(typeof(MarshalAsAttribute), true);
			if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
			{
				Temp = AField.GetValue(AObject) as string;
				P = StringToHGlobalUni(Temp);
				Marshal.WriteInt32(ABuffer, Offset, P.ToInt32());
				Offset = Offset + sizeof(IntPtr);
			}
			else
			{
				MA = Attributes[0] as MarshalAsAttribute;
				Temp = AField.GetValue(AObject) as string;
				switch (MA.Value)
				{
					case UnmanagedType.LPTStr:
						P = StringToHGlobalAuto(Temp);
						Marshal.WriteInt32(ABuffer, Offset, P.ToInt32());
						Offset = Offset + sizeof(IntPtr);
						break;
					case UnmanagedType.LPWStr:
						P = StringToHGlobalUni(Temp);
						Marshal.WriteInt32(ABuffer, Offset, P.ToInt32());
						Offset = Offset + sizeof(IntPtr);
						break;
					case UnmanagedType.ByValTStr:
						Buf = Elrevia.Delphi.Units.System.WideBytesOf(Temp);
						// Array.Resize cuts longer text and zero-pads shorter text, so exactly
						// SizeConst * SystemDefaultCharSize bytes are written and the slot width
						// stays fixed.
						Array.Resize(ref Buf, System.Math.Max(0, MA.SizeConst * Marshal.SystemDefaultCharSize));
						Marshal.Copy(Buf, 0, new IntPtr(ABuffer.ToInt32() + Offset), (Buf != null) ? Buf.Length : 0);
						Offset = Offset + ((Buf != null) ? Buf.Length : 0);
						break;
					default:
						throw new ArgumentException(CFUtils.SInvalidFieldType, AObject.GetType().ToString());
					}
			}
		}


		/// <summary>
		/// Returns true only when every public field of AType is primitive, and also for a type
		/// with no fields. The scan returns false at the first non-primitive field.
		/// </summary>
		[TMethod(36)]
		public static Boolean PrimitivesOnly(TClass Self, System.Type AType)
		{
			Boolean Result = false;
			uint I = 0;
			FieldInfo FI = null;
			FieldInfo[] FieldsArray = AType.GetFields();
			I = 0;
			while (I < ((FieldsArray != null) ? FieldsArray.Length : 0))
			{
				FI = FieldsArray[I];
				if (!(FI.FieldType.IsPrimitive))
				{
					return Result;
				}
				I = I + 1;
			}

			FieldsArray = null;
			Result = true;
			return Result;
		}


		/// <summary>
		/// Gives the slot width for a string or array field. For example, ByValTStr with SizeConst
		/// 8 and a 2-byte SystemDefaultCharSize gives 16, and a pointer string gives
		/// sizeof(IntPtr).
		/// </summary>
		[TMethod(38)]
		public static unsafe int SizeOfField(FieldInfo AField)
		{
			int Result = 0;
			System.Object[] Attributes = AField.GetCustomAttributes(typeof(MarshalAsAttribute), true);
			if (Attributes == null || ((Attributes != null) ? Attributes.Length : 0) == 0)
			{
				Result = sizeof(IntPtr);
			}
			else
			{
				MarshalAsAttribute MA = Attributes[0] as MarshalAsAttribute;
				switch (MA.Value)
				{
					case UnmanagedType.LPWStr:
					case UnmanagedType.LPTStr:
						Result = sizeof(IntPtr);
						break;
					case UnmanagedType.ByValTStr:
						Result = MA.SizeConst * Marshal.SystemDefaultCharSize;
						break;
					case UnmanagedType.ByValArray:
						// Each array element is counted as one pointer slot, the minimum step
						// MarshalPrimitiveFromNative takes for most element types.
						Result = MA.SizeConst * sizeof(IntPtr);
						break;
					default:
						throw new ArgumentException(CFUtils.SInvalidFieldType, AField.DeclaringType.ToString());
					}
			}
			return Result;
		}


		/// <summary>
		/// Frees the strings referenced by a buffer laid out as AType, starting at offset 0. Call
		/// it before overwriting or releasing the buffer, otherwise those blocks can no longer be
		/// reached.
		/// </summary>
		[TMethod(38)]
		public static void DestroyStructure(IntPtr ABuffer, Type AType)
		{
			int Offset = 0;
			InternalDestroyStructure(ABuffer, AType, ref Offset);
		}


		[TMethod(38)]
		public static System.IntPtr AllocHGlobal(System.Int32 ASize)
		{
			// Reserves and commits ASize bytes of read/write pages in one call. A zero result
			// becomes OutOfMemoryException, so callers never receive a null pointer.
			IntPtr Result = Windows.VirtualAlloc(IntPtr.Zero, ((uint)(ASize)), 0x1000 /* MEM_COMMIT */, 0x04 /* PAGE_READWRITE */);
			if (Result == IntPtr.Zero)
			{
				throw (new OutOfMemoryException());
			}
			return Result;
		}


		[TMethod(38)]
		public static void FreeHGlobal(System.IntPtr AValue)
		{
			// With MEM_RELEASE, VirtualFree needs size 0 and the base address returned by
			// AllocHGlobal. Failure throws with the system message for GetLastError.
			if (Convert.ToInt32(Windows.VirtualFree(AValue, 0, 0x8000 /* MEM_RELEASE */)) == 0)
			{
				throw (new Exception(CFUtils.SysErrorMessage(Elrevia.Delphi.Units.System.GetLastError())));
			}
		}


		[TMethod(38)]
		public static System.String PtrToStringAuto(System.IntPtr AValue)
		{
			// Auto strings are always treated as UTF-16, matching StringToHGlobalAuto.
			string Result = Marshal.PtrToStringUni(AValue);
			return Result;
		}


		[TMethod(38)]
		public static System.String PtrToStringAuto(System.IntPtr AValue, System.Int32 Size)
		{
			// Size counts characters, not bytes, as with Marshal.PtrToStringUni.
			string Result = Marshal.PtrToStringUni(AValue, Size);
			return Result;
		}


		[TMethod(38)]
		public static System.Object PtrToStructure(System.IntPtr ABuffer, Type AType)
		{
			System.Object Result = null;
			int Offset = 0;
			// The instance is created with its parameterless constructor and then filled from
			// offset 0, so AType must have one.
			Result = Activator.CreateInstance(AType);
			InternalPtrToStructure(Result, ABuffer, AType, ref Offset);
			return Result;
		}


		/// <summary>
		/// Sums the same per-field widths the read and write paths use. For example, with 4-byte
		/// pointers, fields byte, char and long give 4 + 2 + 8 = 14.
		/// </summary>
		[TMethod(38)]
		public static unsafe int SizeOf(Type AType)
		{
			int Result = 0;
			uint I = 0;
			Type T = null;
			FieldInfo FI = null;
			FieldInfo[] Fields = AType.GetFields();
			if (AType.IsAutoLayout)
			{
				throw new ArgumentException(CFUtils.SInvalidLayout, AType.ToString());
			}
			I = 0;
			while (I < ((Fields != null) ? Fields.Length : 0))
			{
				FI = Fields[I];
				T = FI.FieldType;
				if (T.IsPrimitive)
				{
					if (Type.GetTypeCode(T) != TypeCode.Char)
					{
						Result += System.Math.Max(Marshal.SizeOf(T), sizeof(IntPtr));
					}
					else
					{
						Result = Result + sizeof(char);
					}
				}
				else
				{
					if (T.IsValueType)
					{
						Result += SizeOf(T);
					}
					else
					{
						if (T.IsClass && T.Equals(typeof(string)))
						{
							Result += SizeOfField(FI);
						}
						else
						{
							if (T.IsArray)
							{
								Result += SizeOfField(FI);
							}
							else
							{
								throw new ArgumentException(CFUtils.SInvalidFieldType, AType.ToString());
							}
						}
					}
				}
				I = I + 1;
			}
			return Result;
		}


		[TMethod(38)]
		public static System.IntPtr StringToHGlobalAnsi(System.String AValue)
		{
			// The null character is appended before conversion, so the copied bytes end with a
			// terminator.
			byte[] Sequence = Elrevia.Delphi.Units.System.StringToAnsi(AValue + "\0");
			IntPtr Result = AllocHGlobal(Sequence.Length);
			Marshal.Copy(Sequence, 0, Result, Sequence.Length);
			return Result;
		}


		[TMethod(38)]
		public static System.IntPtr StringToHGlobalAuto(System.String AValue)
		{
			// Auto strings are always stored as UTF-16, so LPTStr and LPWStr fields produce the
			// same bytes.
			IntPtr Result = StringToHGlobalUni(AValue);
			return Result;
		}


		[TMethod(38)]
		public static System.IntPtr StringToHGlobalUni(System.String AValue)
		{
			IntPtr Result = new IntPtr();
			// The terminator is added before conversion, so the block holds the text plus a null
			// character, and its size matches the byte array exactly.
			byte[] Sequence = Elrevia.Delphi.Units.System.WideBytesOf(AValue + "\0");
			Result = AllocHGlobal((Sequence != null) ? Sequence.Length : 0);
			Marshal.Copy(Sequence, 0, Result, (Sequence != null) ? Sequence.Length : 0);
			return Result;
		}


		[TMethod(38)]
		public static void StructureToPtr(System.Object AObject, IntPtr ABuffer, System.Boolean DeleteOld)
		{
			int Offset = 0;
			// The old string pointers must be freed before they are overwritten; after the write
			// they can no longer be reached.
			if (DeleteOld)
			{
				DestroyStructure(ABuffer, AObject.GetType());
			}
			InternalStructureToPtr(AObject, ABuffer, ref Offset);
		}
	}
}
