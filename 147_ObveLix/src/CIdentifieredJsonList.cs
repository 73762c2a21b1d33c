/*
 * Wraps a native list of JSON strings keyed by identifiers. Both strings are sent as
 * null-terminated UTF-8 on append. On read, both are retrieved together by index with one
 * size-query call and one fill call.
 */
using System;
using System.Runtime.InteropServices;
using ObveLix.Internal;

namespace ObveLix
{
    public class CIdentifieredJsonList : CBase
    {
        public CIdentifieredJsonList(IntPtr NewHandle) : base(NewHandle)
        {
        }

        /// <summary>
        /// Both the ID and the JSON get a "\0" terminator, and a null in either is sent as an empty
        /// string. The nonzero byte result becomes true.
        /// </summary>
        public bool Append(string AId, string AJson)
        {
            byte[] _identifierIdBytes = System.Text.Encoding.UTF8.GetBytes(AId + "\0");
            byte[] _jsonBytes = System.Text.Encoding.UTF8.GetBytes(AJson + "\0");
            byte _returnValue = 0;
            CheckError(ObveLixWrapper.IdentifieredJsonList_Append(Handle, _identifierIdBytes, _jsonBytes, out _returnValue));
            return _returnValue != 0;
        }

        public void Clear()
        {
            CheckError(ObveLixWrapper.IdentifieredJsonList_Clear(Handle));
        }

        public ulong Count()
        {
            ulong _returnValue = 0;
            CheckError(ObveLixWrapper.IdentifieredJsonList_Count(Handle, out _returnValue));
            return _returnValue;
        }

        /// <summary>
        /// The first call queries both lengths at once by passing zero sizes and null pointers for
        /// both strings. Both buffers are then pinned before the second call, because a single
        /// native call fills them together. Each pin is freed before its string is decoded and
        /// trimmed.
        /// </summary>
        public void GetAt(ulong AIndex, out string AId, out string AJson)
        {
            uint _bufferSizeAIdentifierId=0;
            uint _valueLengthAIdentifierId = 0;
            uint _bufferSizeAJson=0;
            uint _valueLengthAJson = 0;
            CheckError(ObveLixWrapper.IdentifieredJsonList_GetAt(Handle, AIndex, _bufferSizeAIdentifierId, out _valueLengthAIdentifierId, nint.Zero, _bufferSizeAJson, out _valueLengthAJson, nint.Zero));
            _bufferSizeAIdentifierId = _valueLengthAIdentifierId;
            byte[] _bufferAIdentifierId = new byte[_bufferSizeAIdentifierId];
            GCHandle _bufferAIdentifierIdHandle = GCHandle.Alloc(_bufferAIdentifierId, GCHandleType.Pinned);
            _bufferSizeAJson = _valueLengthAJson;
            byte[] _bufferAJson = new byte[_bufferSizeAJson];
            GCHandle _bufferAJsonHandle = GCHandle.Alloc(_bufferAJson, GCHandleType.Pinned);
            CheckError(ObveLixWrapper.IdentifieredJsonList_GetAt(Handle, AIndex, _bufferSizeAIdentifierId, out _valueLengthAIdentifierId,_bufferAIdentifierIdHandle.AddrOfPinnedObject(), _bufferSizeAJson, out _valueLengthAJson,_bufferAJsonHandle.AddrOfPinnedObject()));
            _bufferAIdentifierIdHandle.Free();
            AId = System.Text.Encoding.UTF8.GetString(_bufferAIdentifierId).TrimEnd('\0');
            _bufferAJsonHandle.Free();
            AJson = System.Text.Encoding.UTF8.GetString(_bufferAJson).TrimEnd('\0');
        }

    }

}
