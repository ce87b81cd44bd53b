/*
 * Data type tags numbered 0 to 8 in declaration order, from Byte through the packed types to
 * String; Byte is the zero default.
 */
namespace WelnoVex.Flightsim.Enumerations {
    using System;
    using System.Xml.Serialization;

    public enum DataType : int {
        
        Byte = 0,
        
        Word = 1,
        
        Float = 2,
        
        DWord = 3,
        
        Guid = 4,
        
        PackedByte = 5,
        
        PackedWord = 6,
        
        PackedDWord = 7,
        
        String = 8
    }
}
