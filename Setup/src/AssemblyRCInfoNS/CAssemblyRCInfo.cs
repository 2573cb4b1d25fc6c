namespace AssemblyRCInfoNS
{
    class CAssemblyRCInfo
    {
        internal const string FIRST_COPYRIGHT_DATE = "2007";
        internal const string LAST_COPYRIGHT_DATE = "2011";
        internal const string COPYRIGHT_COMPANYNAME = "Brimerel Inc.";

        internal const string COPYRIGHT_ALL_RIGHTS_RESERVED = "All rights reserved.";

        private CAssemblyRCInfo() { }
    }
}
