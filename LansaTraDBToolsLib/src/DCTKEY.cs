using System;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This class describes a single key/index.
    /// </summary>
    public class DCTKEY
    {
        //
        //  KEY STRUCTURE
        //
        public UInt16 flgs;                             // flags
        public UInt16 numSegments;                      // number of segments
        public UInt16[] segments;
    }
}
