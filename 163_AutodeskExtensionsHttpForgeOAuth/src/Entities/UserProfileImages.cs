/*
 * Data contract with ten optional string entries keyed sizeX20 through sizeX360. Each property
 * maps to the JSON key of the same name, and a key missing from the body leaves its property null;
 * no field is marked required.
 */
using System.Runtime.Serialization;

namespace Autodesk.Extensions.Http.ForgeOAuth.Entities;

[DataContract]
public sealed class UserProfileImages
{

    /// <summary>
    /// The DataMember names must match the JSON keys exactly, so a new size needs both a property
    /// and a matching Name.
    /// </summary>
    [DataMember(Name = "sizeX20")]
    public string? SizeX20 { get; set; }
    
    [DataMember(Name = "sizeX40")]
    public string? SizeX40 { get; set; }

    [DataMember(Name = "sizeX50")]
    public string? SizeX50 { get; set; }

    [DataMember(Name = "sizeX58")]
    public string? SizeX58 { get; set; }

    [DataMember(Name = "sizeX80")]
    public string? SizeX80 { get; set; }
    
    [DataMember(Name = "sizeX120")]
    public string? SizeX120 { get; set; }

    [DataMember(Name = "sizeX160")]
    public string? SizeX160 { get; set; }

    [DataMember(Name = "sizeX176")]
    public string? SizeX176 { get; set; }
    
    [DataMember(Name = "sizeX240")]
    public string? SizeX240 { get; set; }

    [DataMember(Name = "sizeX360")]
    public string? SizeX360 { get; set; }
}
