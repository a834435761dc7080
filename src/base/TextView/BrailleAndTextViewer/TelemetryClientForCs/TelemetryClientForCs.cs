/*
 * Mirrors the COM VARIANT layout: a vt type tag, three reserved words, then two pointer-sized data
 * fields.
 */
using System;

namespace ManagedTelemetryClient
{
	public struct VariantForPointerTypes
	{
		public ushort vt;
		public ushort wReserved1;
		public ushort wReserved2;
		public ushort wReserved3;
		public IntPtr data1;
		public IntPtr data2;
	}
}
