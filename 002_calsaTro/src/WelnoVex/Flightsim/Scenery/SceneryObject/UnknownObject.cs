using System;

using WelnoVex.Flightsim.Enumerations;
using WelnoVex.Flightsim.Scenery.SceneryFile;

namespace WelnoVex.Flightsim.Scenery.SceneryObject
{
    /// <summary>
    /// A record the decompiler does not know: it keeps the record's bytes and size. It has no XML form.
    /// </summary>
    public class UnknownObject : SceneryBase
    {
        public UnknownObject(string objectName, byte[] rawdata, int offset, SceneryBase parent)
        {
            this.parent = parent;
            this.offset = offset;
            type = SceneryObjectType.Unknown;
            Constructor(objectName);
            compiler = FSCompiler.BGLComp;
            if (rawdata.Length > 1) Decompile(rawdata);
        }

        public override string Code(FSVersion compileVersion, FileType fileType)
        {
            return string.Empty;
        }
    }
}
