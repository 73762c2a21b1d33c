
namespace Autodesk.AecDataService.Generated.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum JobState
    {
        [System.Runtime.Serialization.EnumMember(Value = @"STARTED")]
        STARTED = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"RECEIVING_CHUNKS")]
        RECEIVING_CHUNKS = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"CLOSE_REQUESTED")]
        CLOSE_REQUESTED = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"CANCELED")]
        CANCELED = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"SUCCESS")]
        SUCCESS = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"FAILED")]
        FAILED = 5,

    }
}
