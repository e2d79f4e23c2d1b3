/*
 * Declares a marshaling attribute that holds an unmanaged type plus an optional fixed size, and
 * small value types for rectangles, points and sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace Elrevia.Vcl
{
	/// <summary>
	/// MarshalAs do Compact Framework, lido pelo TMarshalHelper (Elrevia.Vcl.CFUtils).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public class MarshalAsAttribute : Attribute
	{
		public UnmanagedType Value;
		/// <summary>
		/// SizeConst is not set by the constructor, so it is given as a named argument, e.g.
		/// SizeConst = 4.
		/// </summary>
		public int SizeConst;

		public MarshalAsAttribute(UnmanagedType AValue)
		{
			Value = AValue;
		}
	}

	/// <summary>
	/// Edges are stored as four coordinates, so width is Right minus Left.
	/// </summary>
	public struct TRect
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	public struct TPoint
	{
	}

	public struct TSize
	{
	}
}
