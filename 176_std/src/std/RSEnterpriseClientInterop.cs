/*
 * Supports a module that mixes managed code with native C++ types. It sets up and runs tables of
 * exit callbacks, turns method tokens into callable function pointers, and gives native objects
 * fixed-size opaque layouts whose Destroy helpers pass them to release functions on Module1. Exit
 * work reaches managed code through ModuleUninitializer, a lock-guarded stack of handlers that
 * runs when the application domain unloads or the process exits. Load failures are reported
 * through ModuleLoadException and a subclass that carries a second, nested exception beside the
 * primary one. ModelWriteDataRecord holds the details of one resource write: its id, action, local
 * path, file name and size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;
internal partial class Module1
{
	/// <summary>
	/// Calls cji only when cjf returns true, and returns whether that happened, so a false result
	/// means cji was not run.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryRunExitEnd()
	{
		bool result = false;
		if (cjf())
		{
			cji();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Uses the same gate as TryRunExitEnd but runs cjj; the result tells the caller whether
	/// anything was done.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryRunExitBegin()
	{
		bool result = false;
		if (cjf())
		{
			cjj();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Runs cjg first and then returns cjf, so the result reflects the state after cjg. Both
	/// _initatexit methods allocate their tables only when this returns true.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitExitTable()
	{
		cjg();
		return cjf();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ResetExitTable()
		=> cjh();

	/// <summary>
	/// Sets up the module-level exit table. 256 bytes of unmanaged memory give 256 / 8 = 32
	/// eight-byte function-pointer slots. bam and baq both start at the same encoded block start,
	/// so begin equals end and the list starts empty, and ban records the 32-slot capacity. Returns
	/// 1 after setup, or 0 when InitExitTable is false, in which case nothing is allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		bool flag = true;
		nint hGlobal;
		if (InitExitTable() == flag)
		{
			// AllocHGlobal throws OutOfMemoryException rather than returning zero, so a failed
			// allocation leaves bam, baq and ban as they were.
			hGlobal = Marshal.AllocHGlobal(256);
			int slotCount = 256 / 8;
			// The value stored is the EncodePointer result, not the raw block address, and baq
			// copies that same value.
			bam = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
			baq = bam;
			ban = (ulong)slotCount;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Does the same 32-slot setup as _initatexit_m for the application-domain fields. Unlike that
	/// method, it returns 1 even when InitExitTable is false and nothing was allocated.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		nint hGlobal;
		if (InitExitTable() == flag)
		{
			hGlobal = Marshal.AllocHGlobal(256);
			int slotCount = 256 / 8;
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(hGlobal.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = (ulong)slotCount;
		}
		return 1;
	}

	/// <summary>
	/// Returns the handle of the module that defines ThisModule. ResolveMethodPointer uses it as
	/// the scope in which metadata tokens are looked up.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
		=> typeof(b.ThisModule).Module.ModuleHandle;

	/// <summary>
	/// The incoming pointer is never called; its value is read as a metadata token. The cast
	/// through nint to int keeps only the low 32 bits, so a value of 0x06000012 is looked up as
	/// token 0x06000012. The method's native entry point in this module is then returned as a
	/// callable pointer. ResolveMethodHandle throws if the token does not name a method in this
	/// module.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		nint functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}

/// <summary>
/// An 8-byte opaque block whose only operation, Destroy, passes the instance pointer to
/// Module1.ReleaseAString.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AString
{
	private long storage;

	[SpecialName]
	public unsafe static void Destroy(AString* instance)
		=> Module1.ReleaseAString(instance);
}

/// <summary>
/// Same pattern as AString: an 8-byte block whose Destroy passes the pointer to
/// Module1.ReleaseDataIdentifier.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct DataIdentifier
{
	private long storage;

	[SpecialName]
	public unsafe static void Destroy(DataIdentifier* instance)
		=> Module1.ReleaseDataIdentifier(instance);
}

/// <summary>
/// Size fixes this block at 16 bytes even though its one long field covers only 8. Destroy passes
/// the pointer to Module1.ReleaseDataKey.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct DataKey
{
	private long storage;

	[SpecialName]
	public unsafe static void Destroy(DataKey* instance)
		=> Module1.ReleaseDataKey(instance);
}

/// <summary>
/// Holds a single CEvent pointer, stored as a long in its 8 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct EventSlot
{
	private long storage;

	/// <summary>
	/// Moves ownership of the CEvent pointer: the source slot is read, then zeroed, then the value
	/// is written into target, so afterward only target refers to the event. For example, a source
	/// holding 0x1000 and an empty target end as source 0 and target 0x1000. With a null target
	/// nothing happens and source keeps its pointer; source must be non-null whenever target is.
	/// </summary>
	[SpecialName]
	public unsafe static void MoveFrom(EventSlot* target, EventSlot* source)
	{
		if (target != null)
		{
			CEvent* ptr = (CEvent*)(*(long*)source);
			*(long*)source = 0L;
			*(long*)target = (long)ptr;
		}
	}
}

/// <summary>
/// A mutable record for one resource write. Every field except the write action can be replaced
/// after construction.
/// </summary>
public class ModelWriteDataRecord
{
	private Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceId resourceId;

	private Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceWriteAction writeAction;

	private string localFilePath;

	private string dataFileName;

	private long resourceSize;

	public Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceId ResourceId
	{
		get
		{
			return resourceId;
		}
		set
		{
			resourceId = value;
		}
	}

	/// <summary>
	/// The action is fixed by the constructor; this property has no setter.
	/// </summary>
	public Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceWriteAction WriteAction => writeAction;

	public string LocalFilePath
	{
		get
		{
			return localFilePath;
		}
		set
		{
			localFilePath = value;
		}
	}

	public string DataFileName
	{
		get
		{
			return dataFileName;
		}
		set
		{
			dataFileName = value;
		}
	}

	public long ResourceSize
	{
		get
		{
			return resourceSize;
		}
		set
		{
			resourceSize = value;
		}
	}

	public ModelWriteDataRecord(Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceId resourceId, Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model.ModelDataResourceWriteAction writeAction, string localFilePath, string dataFileName, long resourceSize)
	{
		this.resourceId = resourceId;
		this.writeAction = writeAction;
		this.localFilePath = localFilePath;
		this.dataFileName = dataFileName;
		this.resourceSize = resourceSize;
	}

	/// <summary>
	/// The lowercase toString does not override Object.ToString, so string conversion of a record
	/// does not use it. It builds "id, Name(file)": an id whose text is R1 and a file a.dat give
	/// "R1, Name(a.dat)". The s specifier has no effect on string arguments, and a null
	/// dataFileName prints as empty.
	/// </summary>
	public string toString()
	{
		string arg = resourceId.ToString();
		string result = string.Format("{0:s}, Name({1:s})", arg, dataFileName);
		// Keeps the record reachable until the string has been built.
		GC.KeepAlive(this);
		return result;
	}
}
namespace std
{
	[NativeCppClass]
	internal struct PointerPair
	{
		[SpecialName]
		public unsafe static void Exchange(PointerPair* left, PointerPair* right)
		{
		}
	}
}
namespace b
{
	/// <summary>
	/// Signals that the module failed to load. Nested is a fixed message for a second exception
	/// that follows the primary load failure.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		/// <summary>
		/// The serialization constructor restores only the base Exception state.
		/// </summary>
		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Carries two failures: InnerException holds the primary cause and NestedException a later
	/// one. ToString writes out both, and serialization keeps the nested one under the key
	/// NestedException.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private Exception nested;

		/// <summary>
		/// Placeholders are 0 for the exception type, 1 for Message, 2 for the primary exception
		/// text and 3 for the nested exception text.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		/// <summary>
		/// Reads back the value that GetObjectData stored under NestedException. The key and type
		/// must match that method, or GetValue throws.
		/// </summary>
		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			Type type = typeof(Exception);
			string name = "NestedException";
			NestedException = (Exception)info.GetValue(name, type);
			GC.KeepAlive(this);
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		public Exception NestedException
		{
			get
			{
				return nested;
			}
			set
			{
				nested = value;
			}
		}

		/// <summary>
		/// A null inner or nested exception becomes an empty section rather than missing text, so
		/// the output always has both start and end markers. For example, message "load failed"
		/// with no nested exception gives the type name, "load failed", the primary text, and then
		/// an empty nested section.
		/// </summary>
		public override string ToString()
		{
			string innerText;
			if (base.InnerException != null)
			{
				innerText = base.InnerException.ToString();
			}
			else
			{
				innerText = string.Empty;
			}
			string nestedText;
			if (NestedException != null)
			{
				nestedText = NestedException.ToString();
			}
			else
			{
				nestedText = string.Empty;
			}
			object[] obj = new object[4];
			obj[0] = GetType();
			obj[1] = Message ?? string.Empty;
			obj[2] = innerText ?? string.Empty;
			obj[3] = nestedText ?? string.Empty;
			string result = string.Format(formatString, obj);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Adds NestedException after the base data even when it is null, so the deserialization
		/// constructor always finds the key.
		/// </summary>
		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			Type type = typeof(Exception);
			object nestedException = NestedException;
			info.AddValue("NestedException", nestedException, type);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// A stack of EventHandler callbacks shared by the whole domain through the single
	/// _ModuleUninitializer instance. Every push and the final run take the same lock.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Must exist before any handler is added; the static constructor creates it before
		/// creating the singleton.
		/// </summary>
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				RuntimeHelpers.PrepareDelegate(handler);
				Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		/// <summary>
		/// Order matters here: the lock object is created first, then the instance whose
		/// constructor subscribes to the unload events.
		/// </summary>
		[SecurityCritical]
		static ModuleUninitializer()
		{
			@lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		/// <summary>
		/// The same handler is attached to both DomainUnload and ProcessExit, so the stack runs on
		/// whichever of the two events is raised, and once for each if both are.
		/// </summary>
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler eventHandler = SingletonDomainUnload;
			AppDomain.CurrentDomain.DomainUnload += eventHandler;
			AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}

		/// <summary>
		/// Runs every registered handler with the event's source and arguments. Stack enumeration
		/// starts at the top, so handlers run in reverse order of adding: if A is added and then B,
		/// B runs before A. The stack is not emptied afterward. An exception from a handler stops
		/// the loop, while the finally blocks still dispose the enumerator and release the lock.
		/// Monitor locks are re-entrant, so a handler that calls AddHandler changes the stack
		/// mid-run and makes the next MoveNext throw InvalidOperationException.
		/// </summary>
		[SecurityCritical]
		[PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);
				IEnumerator enumerator = GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					IEnumerator enumerator2 = enumerator;
					IDisposable disposable;
					if ((disposable = enumerator2 as IDisposable) != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}
}
/// <summary>
/// From here on, the structs are opaque blocks of native memory. StructLayout Size sets each one's
/// byte length (27 here), and the single private field only gives the type a member; managed code
/// never reads their contents.
/// </summary>
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 27)]
internal struct SizedBlock27
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 127)]
internal struct SizedBlock127
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 129)]
internal struct SizedBlock129
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct SizedBlock28A
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 143)]
internal struct SizedBlock143
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 30)]
internal struct SizedBlock30
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct SizedBlock32A
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 33)]
internal struct SizedBlock33
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 34)]
internal struct SizedBlock34
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 35)]
internal struct SizedBlock35
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct SizedBlock36A
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 38)]
internal struct SizedBlock38
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 39)]
internal struct SizedBlock39
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct SizedBlock40
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 42)]
internal struct SizedBlock42
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 43)]
internal struct SizedBlock43
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 44)]
internal struct SizedBlock44
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 45)]
internal struct SizedBlock45
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 46)]
internal struct SizedBlock46
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 47)]
internal struct SizedBlock47
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct SizedBlock48
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 49)]
internal struct SizedBlock49
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 50)]
internal struct SizedBlock50
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 51)]
internal struct SizedBlock51
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct SizedBlock52
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 53)]
internal struct SizedBlock53
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 54)]
internal struct SizedBlock54
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 55)]
internal struct SizedBlock55
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct SizedBlock56
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 57)]
internal struct SizedBlock57
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 58)]
internal struct SizedBlock58
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 61)]
internal struct SizedBlock61
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 62)]
internal struct SizedBlock62
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct SizedBlock64
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 65)]
internal struct SizedBlock65
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 66)]
internal struct SizedBlock66
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 67)]
internal struct SizedBlock67
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 70)]
internal struct SizedBlock70
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 71)]
internal struct SizedBlock71
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct SizedBlock72
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 73)]
internal struct SizedBlock73
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 75)]
internal struct SizedBlock75
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 79)]
internal struct SizedBlock79
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 83)]
internal struct SizedBlock83
{
	private long storage;
}

/// <summary>
/// Blocks from here to SizedBlock12B hold an int field, so they align to 4 bytes rather than 8,
/// while Size still sets the total (20 bytes here).
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct SizedBlock20A
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct SizedBlock28B
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct SizedBlock36B
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct SizedBlock12A
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct SizedBlock20B
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct SizedBlock28C
{
	private int storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct SizedBlock12B
{
	private int storage;
}

/// <summary>
/// Size fixes this block at 512 bytes, so any by-value copy moves all 512 bytes.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 512)]
internal struct ADocument
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AProgressCtrl
{
	private long storage;
}

/// <summary>
/// These 8-byte blocks are exactly one long wide, so their field covers the whole block.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SizedBlock8A
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SizedBlock8B
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SizedBlock8C
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SizedBlock8D
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SizedBlock8E
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct SizedBlock32B
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct SizedBlock32C
{
	private long storage;
}

/// <summary>
/// A 128-byte block. The two 136-byte variants below are 8 bytes larger.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 128)]
internal struct BlockTimer
{
	private long storage;
}

/// <summary>
/// The only block with a short field. Size 2 equals the field's own size, so here the field covers
/// the whole block.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct BlockTimerCondition
{
	private short storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 136)]
internal struct BlockTimerToJournal
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 136)]
internal struct BlockTimerToXml
{
	private long storage;
}

[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct BorrowRequest
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct CArchive
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct CCriticalSection
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CDumpContext
{
	private long storage;
}

/// <summary>
/// A 16-byte block. EventSlot.MoveFrom stores a pointer to this type and moves that pointer between
/// slots without copying the block.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CEvent
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct CFile
{
	private long storage;
}

/// <summary>
/// At 560 bytes this is the largest block here, so passing it by value copies all 560 bytes;
/// passing a pointer avoids that.
/// </summary>
[NativeCppClass]
[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 560)]
internal struct CFileStatus
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CObject
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct CSingleLock
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CSyncObject
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CentralElementId
{
	private long storage;
}

/// <summary>
/// 4 bytes, exactly one int wide; only BlockTimerCondition is smaller.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CentralEpisodeId
{
	private int storage;
}

/// <summary>
/// This block (48 bytes) and CentralModelContentionException (56 bytes) are plain structs that do
/// not derive from Exception, so they cannot be thrown or caught as managed exceptions.
/// </summary>
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct CentralModelAccessDeniedException
{
	private long storage;
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct CentralModelContentionException
{
	private long storage;
}
