/*
 * Defines a disposable managed reporter whose constructor stores each new instance in a static
 * field, alongside two 8-byte sequential structs that each hold one 64-bit value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public class AstorDetailingReporterMgd : IDisposable
{
	public AstorDetailingReporterMgd()
	{
		// Each construction overwrites the static reference, so it keeps the latest instance;
		// Dispose does not clear it.
		m_pSingleton = this;
	}

	private void NotifyState()
	{
	}

	public static void InitializeBase()
	{
		Module1.cm();
	}

	public virtual void ReportState(int nState, string state)
	{
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	private static AstorDetailingReporterMgd m_pSingleton;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ASDetailingReporter
{
	private long pSingleton;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct AstDetailingReporter
{
	private long pSingleton;
}
