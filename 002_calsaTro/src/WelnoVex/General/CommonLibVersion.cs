using System;

namespace WelnoVex.General
{
    /// <summary>
    /// External use of the version of the assembly that holds WelnoVex.General
    /// </summary>
    public static class CommonLibVersion
    {
        public static Int32 MajorVersion
        {
            get { return typeof(CommonLibVersion).Assembly.GetName().Version.Major; }
        }

        public static Int32 MinorVersion
        {
            get { return typeof(CommonLibVersion).Assembly.GetName().Version.Minor; }
        }
    }
}
